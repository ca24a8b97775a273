/*
 * A try-pattern parser that turns text into power in kW.
 */
namespace Mivatra.Revit.Data
{
    internal interface IElectricalPowerParser
    {
        bool TryParse(string text, out double kW);
    }
}
