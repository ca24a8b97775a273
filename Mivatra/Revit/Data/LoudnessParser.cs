/*
 * Parses a loudness such as "62.5 @ 3m" into a Loudness with dB 62.5, Distance 3 and DistanceUnit
 * "m". On failure it returns false with a null result.
 */
using System.Globalization;
using System.Text.RegularExpressions;

namespace Mivatra.Revit.Data
{
    public class LoudnessParser : ILoudnessParser
    {
        public bool TryParse(string text, out ILoudness loudness)
        {
            if (!text.IsNullOrEmpty())
            {
                var match = regex.Match(text);
                if (match.Success)
                {
                    loudness = new Loudness {
                        dB = double.Parse(match.Groups["dB"].Value, CultureInfo.InvariantCulture),
                        Distance = int.Parse(match.Groups["distance"].Value),
                        DistanceUnit = match.Groups["distanceUnit"].Value
                    };
                    return true;
                }
            }
            loudness = null;
            return false;
        }

        /// <summary>
        /// Exactly one space must appear on each side of "@". The only unit accepted is m, in
        /// either case, and DistanceUnit keeps the case as typed. A distance beyond int range makes
        /// int.Parse throw.
        /// </summary>
        private readonly Regex regex = new Regex(@"^(?<dB>\d+(?:\.\d*)?) @ (?<distance>\d+)(?<distanceUnit>m)$",
            RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
    }
}
