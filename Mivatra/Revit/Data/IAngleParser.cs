/*
 * A try-pattern parser that turns text into an angle in degrees.
 */
namespace Mivatra.Revit.Data
{
    internal interface IAngleParser
    {
        bool TryParse(string text, out double degrees);
    }
}
