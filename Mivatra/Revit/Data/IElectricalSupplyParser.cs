/*
 * Parses supply text into frequency, phase and voltage; the phase is an integer and the other two
 * are doubles.
 */
namespace Mivatra.Revit.Data
{
    internal interface IElectricalSupply
    {
        double Frequency { get; }
        int Phase { get; }
        double Voltage { get; }
    }

    internal interface IElectricalSupplyParser
    {
        bool TryParse(string text, out IElectricalSupply supply);
    }
}
