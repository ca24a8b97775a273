/*
 * Reads a motor's pole count from text such as "4", "4 pole" or "2POLES". Other text returns false
 * and sets poles to 0.
 */
using System.Text.RegularExpressions;

namespace Mivatra.Revit.Data
{
    internal class MotorSpeedParser : IMotorSpeedParser
    {
        public bool TryParse(string text, out int poles)
        {
            if (!text.IsNullOrEmpty())
            {
                var match = regex.Match(text);
                if (match.Success)
                {
                    poles = int.Parse(match.Groups["poles"].Value);
                    return true;
                }
            }
            poles = 0;
            return false;
        }

        /// <summary>
        /// Only whole numbers are accepted. A digit run beyond int range makes int.Parse throw
        /// instead of returning false.
        /// </summary>
        private readonly Regex regex = new Regex(@"^(?<poles>\d+)(?: ?pole(?:s)?)?$",
            RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
    }
}
