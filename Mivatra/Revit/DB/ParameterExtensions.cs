/*
 * Writes nullable numbers to Revit parameters. A present value is written directly, with the
 * double overload optionally passing it through a converter first. A missing value either clears
 * the parameter or writes zero. The result of Revit's Set or ClearValue is returned.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using System;
using InvalidOperationException = Autodesk.Revit.Exceptions.InvalidOperationException;

namespace Mivatra.Revit.DB
{
    internal static class ParameterExtensions
    {
        /// <summary>
        /// For null: a shared parameter with HideWhenNoValue is cleared; a built-in definition is
        /// cleared if Revit allows it. If ClearValue throws InvalidOperationException, or neither
        /// case applies, 0 is written. Example: Set(null) on an internal parameter whose ClearValue
        /// throws ends with the value 0.
        /// </summary>
        public static bool Set(this Parameter parameter, double? value, Func<double, double> converter = null)
        {
            if (value.HasValue)
                return parameter.Set(converter != null ? converter(value.Value) : value.Value);
            var externalDefinition = parameter.Definition as ExternalDefinition;
            if (externalDefinition != null && externalDefinition.HideWhenNoValue)
                return parameter.ClearValue();
            var internalDefinition = parameter.Definition as InternalDefinition;
            if (internalDefinition != null)
            {
                try
                {
                    return parameter.ClearValue();
                }
                catch (InvalidOperationException)
                {
                }
            }
            return parameter.Set(0D);
        }

        /// <summary>
        /// Unlike the double overload, there is no attempt to clear internal definitions, so null
        /// writes 0 unless the definition is external with HideWhenNoValue.
        /// </summary>
        public static bool Set(this Parameter parameter, int? value)
        {
            if (value.HasValue)
                return parameter.Set(value.Value);
            var externalDefinition = parameter.Definition as ExternalDefinition;
            if (externalDefinition != null && externalDefinition.HideWhenNoValue)
                return parameter.ClearValue();
            return parameter.Set(0);
        }
    }
}
