/*
 * Parses a percentage such as "75", "75%" or "12.5 %". The number is kept on the percent scale, so
 * "75%" gives 75, not 0.75. Other text returns false and sets value to 0.
 */
using System.Globalization;
using System.Text.RegularExpressions;

namespace Mivatra.Revit.Data
{
    internal class PercentageParser : IPercentageParser
    {
        public bool TryParse(string text, out double value)
        {
            if (!text.IsNullOrEmpty())
            {
                var match = regex.Match(text);
                if (match.Success)
                {
                    value = double.Parse(match.Groups["Value"].Value, CultureInfo.InvariantCulture);
                    return true;
                }
            }
            value = 0;
            return false;
        }

        private readonly Regex regex = new Regex(@"^(?<Value>\d+(?:\.\d*)?)(?: ?\%)?$",
            RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
    }
}
