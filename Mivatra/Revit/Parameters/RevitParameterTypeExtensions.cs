/*
 * Turns each RevitParameterType member into a fixed upper-case text token through an explicit
 * switch.
 */
using Autodesk.Revit.DB;
using System;

namespace Mivatra.Revit.Parameters
{
    internal static class RevitParameterTypeExtensions
    {
        public static string AsString(this RevitParameterType value)
        {
            switch (value)
            {
                // The tokens are not derived from the member names, so they cannot be built by
                // upper-casing them: NumberOfPoles gives NOOFPOLES, HVACAirflow gives
                // HVAC_AIR_FLOW and ElectricalDemandFactor gives ELECTRICAL_DEMAND_FACTOR.
                case RevitParameterType.Text: return "TEXT";
                case RevitParameterType.Integer: return "INTEGER";
                case RevitParameterType.Number: return "NUMBER";
                case RevitParameterType.Length: return "LENGTH";
                case RevitParameterType.Angle: return "ANGLE";
                case RevitParameterType.URL: return "URL";
                case RevitParameterType.NumberOfPoles: return "NOOFPOLES";
                case RevitParameterType.HVACPressure: return "HVAC_PRESSURE";
                case RevitParameterType.HVACVelocity: return "HVAC_VELOCITY";
                case RevitParameterType.HVACAirflow: return "HVAC_AIR_FLOW";
                case RevitParameterType.ElectricalCurrent: return "ELECTRICAL_CURRENT";
                case RevitParameterType.ElectricalPotential: return "ELECTRICAL_POTENTIAL";
                case RevitParameterType.ElectricalFrequency: return "ELECTRICAL_FREQUENCY";
                case RevitParameterType.ElectricalPower: return "ELECTRICAL_POWER";
                case RevitParameterType.HVACFactor: return "HVAC_FACTOR";
                case RevitParameterType.ElectricalDemandFactor: return "ELECTRICAL_DEMAND_FACTOR";
                case RevitParameterType.Mass: return "MASS";
                // Values with no case throw ArgumentOutOfRangeException instead of returning a
                // default token, so a member added to the enum fails here until it gets a case.
                default: throw new ArgumentOutOfRangeException(nameof(value));
            }
        }
    }
}
