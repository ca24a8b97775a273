/*
 * A try-pattern parser that turns text into a current in amps.
 */
namespace Mivatra.Revit.Data
{
    internal interface IElectricalCurrentParser
    {
        bool TryParse(string text, out double amps);
    }
}
