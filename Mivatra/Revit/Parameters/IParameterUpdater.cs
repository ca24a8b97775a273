/*
 * Sets parameter values on a Revit Element, either by built-in parameter or by Guid, and each Set
 * returns a bool.
 */
using Autodesk.Revit.DB;
using System;

namespace Mivatra.Revit.Parameters
{
    internal interface IParameterUpdater
    {
        Element Element { get; }

        bool Set(BuiltInParameter builtInParameter, string value);

        bool Set(Guid parameterId,
                            string value);

        /// <summary>
        /// Some overloads accept text with an optional parser from string to a nullable number;
        /// others accept nullable numbers, one of them with a double-to-double converter.
        /// </summary>
        bool Set(Guid parameterId,
                            string value,
                            Func<string, double?> parser);

        bool Set(Guid parameterId,
                            string value,
                            Func<string, int?> parser);

        bool Set(Guid parameterId,
                            double? value);

        bool Set(Guid parameterId,
                            double? value,
                            Func<double, double> converter);

        bool Set(Guid parameterId,
                            int? value);
    }
}
