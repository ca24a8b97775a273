/*
 * Parses a current in amps, such as "3.2" or "3.2 (AOM)". The optional "(AOM)" suffix, with or
 * without a space and in any case, is discarded. On failure it returns false and sets amps to 0.
 */
using System.Globalization;
using System.Text.RegularExpressions;

namespace Mivatra.Revit.Data
{
    internal class ElectricalCurrentParser : IElectricalCurrentParser
    {
        public bool TryParse(string text, out double amps)
        {
            if (!text.IsNullOrEmpty())
            {
                var match = regex.Match(text);
                if (match.Success)
                {
                    amps = double.Parse(match.Groups["Amps"].Value, CultureInfo.InvariantCulture);
                    return true;
                }
            }
            amps = 0;
            return false;
        }

        /// <summary>
        /// No unit letters are allowed, so "3.2A" fails to match.
        /// </summary>
        private readonly Regex regex = new Regex(@"^(?<Amps>\d+(?:\.\d*)?)(?: ?\(AOM\))?$",
            RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
    }
}
