/*
 * A plain mutable record describing one parameter: its name, Guid, group, type, units and
 * description, plus flags for visibility, user editing and hiding when the parameter has no value;
 * it has no behavior of its own.
 */
using System;

namespace Mivatra.Revit.Parameters
{
    internal class ParameterInfo
    {
        public string Description { get; set; }

        public RevitParameterGroup Group { get; set; }

        public Guid Guid { get; set; }

        public bool HideWhenNoValue { get; set; }

        public bool IsVisible { get; set; }

        public string Name { get; set; }

        public RevitParameterType Type { get; set; }

        public string Units { get; set; }

        public bool UserModifiable { get; set; }
    }
}
