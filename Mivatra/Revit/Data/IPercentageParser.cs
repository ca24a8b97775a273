/*
 * A try-pattern parser that turns percentage text into a double.
 */
namespace Mivatra.Revit.Data
{
    internal interface IPercentageParser
    {
        bool TryParse(string text, out double value);
    }
}
