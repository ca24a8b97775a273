/*
 * Parses text such as "45" or "12.5°" into degrees using the invariant culture, so the decimal
 * separator is always a dot. On failure it returns false and sets degrees to 0.
 */
using System.Globalization;
using System.Text.RegularExpressions;

namespace Mivatra.Revit.Data
{
    internal class AngleParser : IAngleParser
    {
        public bool TryParse(string text, out double degrees)
        {
            if (!text.IsNullOrEmpty())
            {
                var match = regex.Match(text);
                if (match.Success)
                {
                    degrees = double.Parse(match.Groups["Angle"].Value, CultureInfo.InvariantCulture);
                    return true;
                }
            }
            degrees = 0;
            return false;
        }

        /// <summary>
        /// The whole text must match. "-5", ".5" and "5 °" fail, while "5." passes and gives 5.
        /// </summary>
        private readonly Regex regex = new Regex(@"^(?<Angle>\d+(?:\.\d*)?)°?$",
            RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
    }
}
