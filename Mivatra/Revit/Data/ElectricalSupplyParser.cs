/*
 * Parses a supply description into an ElectricalSupply. On success it returns true with all three
 * fields set; on failure it returns false with a null supply. Voltage and frequency are read with
 * the invariant culture.
 */
using System.Globalization;
using System.Text.RegularExpressions;

namespace Mivatra.Revit.Data
{
    internal class ElectricalSupplyParser : IElectricalSupplyParser
    {
        public bool TryParse(string text, out IElectricalSupply supply)
        {
            if (!text.IsNullOrEmpty())
            {
                var match = regex.Match(text);
                if (match.Success)
                {
                    supply = new ElectricalSupply {
                        Voltage = double.Parse(match.Groups["Voltage"].Value, CultureInfo.InvariantCulture),
                        Phase = int.Parse(match.Groups["Phase"].Value),
                        Frequency = double.Parse(match.Groups["Frequency"].Value, CultureInfo.InvariantCulture)
                    };
                    return true;
                }
            }
            supply = null;
            return false;
        }

        /// <summary>
        /// The text must be exactly "&lt;volts&gt;V &lt;phases&gt;ph &lt;hertz&gt;Hz" with single
        /// spaces, in any case. Example: "400V 3ph 50Hz" gives Voltage 400, Phase 3 and Frequency
        /// 50. A phase digit run beyond int range makes int.Parse throw instead of returning false.
        /// </summary>
        private readonly Regex regex = new Regex(@"^(?<Voltage>\d+(?:\.\d*)?)V (?<Phase>\d+)ph (?<Frequency>\d+(?:\.\d*)?)Hz$",
            RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
    }
}
