/*
 * Parses a power in kilowatts, such as "1.5", "1.5kW" or "1.5 kW (AOM)", keeping only the number.
 * On failure it returns false and sets kW to 0.
 */
using System.Globalization;
using System.Text.RegularExpressions;

namespace Mivatra.Revit.Data
{
    internal class ElectricalPowerParser : IElectricalPowerParser
    {
        public bool TryParse(string text, out double kW)
        {
            if (!text.IsNullOrEmpty())
            {
                var match = regex.Match(text);
                if (match.Success)
                {
                    kW = double.Parse(match.Groups["kW"].Value, CultureInfo.InvariantCulture);
                    return true;
                }
            }
            kW = 0;
            return false;
        }

        /// <summary>
        /// The unit and the suffix are each optional, but must appear in this order: "1.5 (AOM) kW"
        /// fails.
        /// </summary>
        private readonly Regex regex = new Regex(@"^(?<kW>\d+(?:\.\d*)?)(?: ?kW)?(?: ?\(AOM\))?$",
            RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
    }
}
