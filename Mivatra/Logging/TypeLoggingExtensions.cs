/*
 * Builds readable type names for logging. Generic types show their arguments in angle brackets
 * instead of the backtick arity suffix. Nested types can be prefixed by their declaring types,
 * joined with "+", and the namespace can be written once at the front.
 */
using System;
using System.Linq;
using System.Text;

namespace Mivatra.Logging
{
    internal static class TypeLoggingExtensions
    {
        public static string FormatName(this System.Type type, bool includeNamespace = false,
            bool includeDeclaringType = false)
        {
            var stringBuilder = new StringBuilder();

            if (includeDeclaringType && type.DeclaringType != null)
            {
                stringBuilder.Append(FormatName(type.DeclaringType, includeNamespace, true))
                    .Append("+");
                // The outermost declaring type has already written the namespace, so it is cleared
                // here to avoid repeating it; Outer.Inner in namespace N gives "N.Outer+Inner".
                includeNamespace = false;
            }

            if (includeNamespace && !string.IsNullOrEmpty(type.Namespace))
            {
                stringBuilder.Append(type.Namespace)
                    .Append(".");
            }

            if (type.IsGenericType)
            {
                // Name is like "List`1", so the text before the backtick is kept. Arguments are
                // formatted with defaults (no namespace or declaring type), so List<int> gives
                // "List<Int32>". An open definition such as List<> has no GenericTypeArguments and
                // gives "List<>".
                stringBuilder.Append(type.Name.Split('`')[0])
                    .Append("<" + string.Join(",",
                                type.GenericTypeArguments.Select(t => t.FormatName())) +
                            ">");
            }
            else
            {
                stringBuilder.Append(type.Name);
            }

            return stringBuilder.ToString();
        }
    }
}
