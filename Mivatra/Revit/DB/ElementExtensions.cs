/*
 * Finds a parameter on an element by scanning its Parameters collection, either by built-in
 * parameter or by shared parameter GUID, and returns the first match. When nothing matches it
 * throws ParameterNotFoundException, unless throwIfMissing is false, in which case it returns
 * null.
 */
using Autodesk.Revit.DB;
using System;
using System.Linq;

namespace Mivatra.Revit.DB
{
    internal static class ElementExtensions
    {
        public static Parameter GetParameter(this Element element, BuiltInParameter builtInParameter, bool throwIfMissing = true)
        {
            // Only parameters with an InternalDefinition carry a BuiltInParameter; all others are
            // skipped.
            var parameter = element.Parameters.OfType<Parameter>()
                .FirstOrDefault(x =>
                    x.Definition is InternalDefinition definition
                    && definition.BuiltInParameter == builtInParameter
                );
            if (parameter == null && throwIfMissing)
                throw new ParameterNotFoundException($"BuiltInParameter \"{builtInParameter}\" not found on element of type {element.GetType().Name}");
            return parameter;
        }

        public static Parameter GetParameter(this Element element, Guid guid, bool throwIfMissing = true)
        {
            // Non-shared parameters are skipped before the GUIDs are compared.
            var parameter = element.Parameters.OfType<Parameter>()
                .FirstOrDefault(x =>
                    x.IsShared
                    && x.GUID == guid
                );
            if (parameter == null && throwIfMissing)
                throw new ParameterNotFoundException($"Shared Parameter with ID \"{guid}\" not found on element of type {element.GetType().Name}");
            return parameter;
        }
    }
}
