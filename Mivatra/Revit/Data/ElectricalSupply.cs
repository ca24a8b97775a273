/*
 * Mutable holder for a supply's voltage, phase count and frequency, filled in by
 * ElectricalSupplyParser.
 */
namespace Mivatra.Revit.Data
{
    internal class ElectricalSupply : IElectricalSupply
    {
        public double Frequency { get; set; }

        public int Phase { get; set; }

        public double Voltage { get; set; }
    }
}
