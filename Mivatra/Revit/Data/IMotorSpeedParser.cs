/*
 * Parses motor speed text into an integer pole count rather than a speed value.
 */
namespace Mivatra.Revit.Data
{
    internal interface IMotorSpeedParser
    {
        bool TryParse(string text, out int poles);
    }
}
