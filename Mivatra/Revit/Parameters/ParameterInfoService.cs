/*
 * Holds a fixed catalogue of shared parameter definitions for fan equipment, built once per
 * instance and keyed by GUID. The private iterator yields one ParameterInfo per parameter, and the
 * constructor drains it into a dictionary, so later lookups never re-run it. GetParameter answers
 * single lookups by GUID. GetParameters hands out a list of every entry; ParameterService writes
 * that list line by line into a temporary shared parameter file and later uses each entry's Name
 * to find its definition there. To add a parameter, add another yield with a GUID that no other
 * entry uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Mivatra.Revit.Parameters
{
    /// <summary>
    /// After construction the dictionary is only read, never changed, and each instance builds its
    /// own dictionary from fresh iterator output.
    /// </summary>
    internal class ParameterInfoService : IParameterInfoService
    {
        /// <summary>
        /// Keyed by ParameterInfo.Guid as produced by CreateParameters; it is the only state the
        /// lookup methods read.
        /// </summary>
        private readonly Dictionary<Guid, ParameterInfo> parameters;

        public ParameterInfoService()
        {
            // ToDictionary runs the whole iterator here, so any failure while building entries
            // comes out of the constructor rather than at first lookup. That includes two entries
            // sharing a GUID, where ToDictionary throws ArgumentException on the duplicate key.
            parameters = CreateParameters().ToDictionary(x => x.Guid);
        }

        /// <summary>
        /// Yields entries lazily in declaration order, and each enumeration would create fresh
        /// objects, which is why only the constructor consumes it. Name is also the key
        /// ParameterService passes to Definitions when binding. Type becomes the DATATYPE column
        /// through AsString(). Group is not written to the file, whose GROUP column is fixed to 1;
        /// it is only passed as the binding group when the parameter is bound to a category.
        /// </summary>
        private IEnumerable<ParameterInfo> CreateParameters()
        {
            // Identity Data
            yield return new ParameterInfo
            {
                Guid = ParameterIds.Location,
                Name = "Location",
                Type = RevitParameterType.Text,
                Group = RevitParameterGroup.IdentityData,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true
            };

            // Every entry sets IsVisible, UserModifiable and HideWhenNoValue to true, so
            // ParameterService writes 1 into the VISIBLE, USERMODIFIABLE and HIDEWHENNOVALUE
            // columns of each PARAM line. No entry sets Description, so that column holds whatever
            // ParameterInfo gives it by default.
            yield return new ParameterInfo
            {
                Guid = ParameterIds.ComponentID,
                Name = "ComponentID",
                Type = RevitParameterType.Text,
                Group = RevitParameterGroup.IdentityData,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true,
            };

            // Plain Text like the other identity entries, so Revit stores whatever string the
            // caller writes, with no unit handling.
            yield return new ParameterInfo
            {
                Guid = ParameterIds.ProductCode,
                Name = "ProductCode",
                Type = RevitParameterType.Text,
                Group = RevitParameterGroup.IdentityData,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true,
            };

            // Shares the IdentityData group with the entries above, so all of them appear together
            // when bound to a category.
            yield return new ParameterInfo
            {
                Guid = ParameterIds.SerialNumber,
                Name = "SerialNumber",
                Type = RevitParameterType.Text,
                Group = RevitParameterGroup.IdentityData,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true
            };

            // Name and GUID constant differ here. The shared parameter is created as
            // ManufacturerOrderNumber, and that string, not OrderNumber, is the key the binding
            // code looks up in the definition group.
            yield return new ParameterInfo
            {
                Guid = ParameterIds.OrderNumber,
                Name = "ManufacturerOrderNumber",
                Type = RevitParameterType.Text,
                Group = RevitParameterGroup.IdentityData,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true
            };

            // Same pattern as the order number: QuoteNumber is the GUID constant, while
            // ManufacturerQuoteNumber is the definition name written to the file and used for
            // lookup.
            yield return new ParameterInfo
            {
                Guid = ParameterIds.QuoteNumber,
                Name = "ManufacturerQuoteNumber",
                Type = RevitParameterType.Text,
                Group = RevitParameterGroup.IdentityData,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true
            };

            // Grouped under Data rather than IdentityData, so when bound it lands in a different
            // properties group from the six entries before it.
            yield return new ParameterInfo
            {
                Guid = ParameterIds.FanType,
                Name = "FanType",
                Type = RevitParameterType.Text,
                Group = RevitParameterGroup.Data,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true
            };

            // AirFlowDesign and AirFlow below share the HVACAirflow type and the MechanicalFlow
            // group. The pressure and velocity entries go under Mechanical instead.
            yield return new ParameterInfo
            {
                Guid = ParameterIds.AirFlowDesign,
                Name = "AirFlowDesign",
                Type = RevitParameterType.HVACAirflow,
                Group = RevitParameterGroup.MechanicalFlow,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true
            };

            // HVACPressure gives this value a pressure unit, so the number a caller writes is read
            // in Revit's pressure units rather than as a bare number.
            yield return new ParameterInfo
            {
                Guid = ParameterIds.StaticPressureDesign,
                Name = "StaticPressureDesign",
                Type = RevitParameterType.HVACPressure,
                Group = RevitParameterGroup.Mechanical,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true
            };

            // Another HVACPressure entry in Mechanical, alongside the design and duty point static
            // pressures.
            yield return new ParameterInfo
            {
                Guid = ParameterIds.TotalPressure,
                Name = "TotalPressure",
                Type = RevitParameterType.HVACPressure,
                Group = RevitParameterGroup.Mechanical,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true
            };

            yield return new ParameterInfo
            {
                Guid = ParameterIds.AirFlow,
                Name = "AirFlow",
                Type = RevitParameterType.HVACAirflow,
                Group = RevitParameterGroup.MechanicalFlow,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true
            };

            // ParameterIds.StaticPressure maps to the name DutyPtStaticPressure, which is distinct
            // from StaticPressureDesign above. Renaming either one would change both the
            // definition name written to the file and the key the binding lookup uses.
            yield return new ParameterInfo
            {
                Guid = ParameterIds.StaticPressure,
                Name = "DutyPtStaticPressure",
                Type = RevitParameterType.HVACPressure,
                Group = RevitParameterGroup.Mechanical,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true
            };

            // Typed as a plain Number rather than a unit-bearing type, unlike the airflow and
            // pressure entries around it.
            yield return new ParameterInfo
            {
                Guid = ParameterIds.RotationSpeed,
                Name = "RotationSpeed",
                Type = RevitParameterType.Number,
                Group = RevitParameterGroup.Data,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true
            };

            // ElectricalPower type in the Electrical group; FanAbsorbedPower and PowerPeak further
            // down use the same pair.
            yield return new ParameterInfo
            {
                Guid = ParameterIds.ElectricMotorSize,
                Name = "ElectricMotorSize",
                Type = RevitParameterType.ElectricalPower,
                Group = RevitParameterGroup.Electrical,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true
            };

            yield return new ParameterInfo
            {
                Guid = ParameterIds.ElectricMotorFrame,
                Name = "ElectricMotorFrame",
                Type = RevitParameterType.Text,
                Group = RevitParameterGroup.Electrical,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true
            };

            yield return new ParameterInfo
            {
                Guid = ParameterIds.ElectricMotorType,
                Name = "ElectricMotorType",
                Type = RevitParameterType.Text,
                Group = RevitParameterGroup.Electrical,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true
            };

            // Voltage, phase, frequency and current each use their own electrical data type, so
            // each one's AsString() value differs in the DATATYPE column.
            yield return new ParameterInfo
            {
                Guid = ParameterIds.SupplyVoltage,
                Name = "SupplyVoltage",
                Type = RevitParameterType.ElectricalPotential,
                Group = RevitParameterGroup.Electrical,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true
            };

            // Uses the NumberOfPoles data type rather than Integer; changing Type changes the
            // DATATYPE written to the file and so how Revit interprets the stored value.
            yield return new ParameterInfo
            {
                Guid = ParameterIds.SupplyPhase,
                Name = "SupplyPhase",
                Type = RevitParameterType.NumberOfPoles,
                Group = RevitParameterGroup.Electrical,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true
            };

            yield return new ParameterInfo
            {
                Guid = ParameterIds.SupplyFrequency,
                Name = "SupplyFrequency",
                Type = RevitParameterType.ElectricalFrequency,
                Group = RevitParameterGroup.Electrical,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true
            };

            // ElectricalCurrent, which is the same type as the Start Current entry that follows.
            yield return new ParameterInfo
            {
                Guid = ParameterIds.ElectricMotorFullLoadAmps,
                Name = "ElectricMotorFullLoadAmps",
                Type = RevitParameterType.ElectricalCurrent,
                Group = RevitParameterGroup.Electrical,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true
            };

            // The space in "Start Current" is fine because PARAM fields are tab-separated; a tab
            // inside any Name or Description would shift the columns of that line.
            yield return new ParameterInfo
            {
                Guid = ParameterIds.StartCurrent,
                Name = "Start Current",
                Type = RevitParameterType.ElectricalCurrent,
                Group = RevitParameterGroup.Electrical,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true
            };

            // Integer type, so only whole numbers are stored; Fan Quantity uses the same type.
            yield return new ParameterInfo
            {
                Guid = ParameterIds.ElectricMotorPoles,
                Name = "ElectricMotorPoles",
                Type = RevitParameterType.Integer,
                Group = RevitParameterGroup.Electrical,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true
            };

            // Angle type under Dimensions, so the pitch is held as an angle value rather than a
            // bare number.
            yield return new ParameterInfo
            {
                Guid = ParameterIds.ImpellerPitch,
                Name = "ImpellerPitch",
                Type = RevitParameterType.Angle,
                Group = RevitParameterGroup.Dimensions,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true
            };

            // Length type in Dimensions, with a space in the name; the binding lookup must use
            // "Nominal Diameter" exactly as written.
            yield return new ParameterInfo
            {
                Guid = ParameterIds.NominalDiameter,
                Name = "Nominal Diameter",
                Type = RevitParameterType.Length,
                Group = RevitParameterGroup.Dimensions,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true
            };

            // Length type in Dimensions, like Nominal Diameter above.
            yield return new ParameterInfo
            {
                Guid = ParameterIds.HubDiameter,
                Name = "HubDiameter",
                Type = RevitParameterType.Length,
                Group = RevitParameterGroup.Dimensions,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true
            };

            // Typed as ElectricalDemandFactor and placed in Electrical; FanStaticEfficiency below
            // uses the same type and group.
            yield return new ParameterInfo
            {
                Guid = ParameterIds.FanTotalEfficiency,
                Name = "FanTotalEfficiency",
                Type = RevitParameterType.ElectricalDemandFactor,
                Group = RevitParameterGroup.Electrical,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true
            };

            // Same ElectricalPower type and Electrical group as ElectricMotorSize.
            yield return new ParameterInfo
            {
                Guid = ParameterIds.FanAbsorbedPower,
                Name = "FanAbsorbedPower",
                Type = RevitParameterType.ElectricalPower,
                Group = RevitParameterGroup.Electrical,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true
            };

            yield return new ParameterInfo
            {
                Guid = ParameterIds.PowerPeak,
                Name = "PowerPeak",
                Type = RevitParameterType.ElectricalPower,
                Group = RevitParameterGroup.Electrical,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true
            };

            yield return new ParameterInfo
            {
                Guid = ParameterIds.FanStaticEfficiency,
                Name = "FanStaticEfficiency",
                Type = RevitParameterType.ElectricalDemandFactor,
                Group = RevitParameterGroup.Electrical,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true
            };

            // The only entry in MaterialsAndFinishes; the value is free Text.
            yield return new ParameterInfo
            {
                Guid = ParameterIds.ImpellerBladeMaterial,
                Name = "ImpellerBladeMaterial",
                Type = RevitParameterType.Text,
                Group = RevitParameterGroup.MaterialsAndFinishes,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true
            };

            // HVACVelocity in Mechanical; the name contains a space, so lookups must match "Outlet
            // Velocity" exactly.
            yield return new ParameterInfo
            {
                Guid = ParameterIds.OutletVelocity,
                Name = "Outlet Velocity",
                Type = RevitParameterType.HVACVelocity,
                Group = RevitParameterGroup.Mechanical,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true
            };

            // Integer in the Data group, so the quantity is a whole number.
            yield return new ParameterInfo
            {
                Guid = ParameterIds.FanQuantity,
                Name = "Fan Quantity",
                Type = RevitParameterType.Integer,
                Group = RevitParameterGroup.Data,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true
            };

            // Mass type in the Data group rather than Dimensions or Mechanical.
            yield return new ParameterInfo
            {
                Guid = ParameterIds.ShippingMass,
                Name = "ShippingMass",
                Type = RevitParameterType.Mass,
                Group = RevitParameterGroup.Data,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true
            };

            // Sound power entries come in two runs of eight octave bands from 63 Hz to 8000 Hz,
            // inlet first and then outlet, each run ending with a 3 m sound pressure entry. All of
            // them are plain Number values in Mechanical.
            yield return new ParameterInfo
            {
                Guid = ParameterIds.SoundPower63HzInlet,
                Name = "SoundPower63HzInlet",
                Type = RevitParameterType.Number,
                Group = RevitParameterGroup.Mechanical,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true
            };

            yield return new ParameterInfo
            {
                Guid = ParameterIds.SoundPower125HzInlet,
                Name = "SoundPower125HzInlet",
                Type = RevitParameterType.Number,
                Group = RevitParameterGroup.Mechanical,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true
            };

            yield return new ParameterInfo
            {
                Guid = ParameterIds.SoundPower250HzInlet,
                Name = "SoundPower250HzInlet",
                Type = RevitParameterType.Number,
                Group = RevitParameterGroup.Mechanical,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true
            };

            yield return new ParameterInfo
            {
                Guid = ParameterIds.SoundPower500HzInlet,
                Name = "SoundPower500HzInlet",
                Type = RevitParameterType.Number,
                Group = RevitParameterGroup.Mechanical,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true
            };

            yield return new ParameterInfo
            {
                Guid = ParameterIds.SoundPower1000HzInlet,
                Name = "SoundPower1000HzInlet",
                Type = RevitParameterType.Number,
                Group = RevitParameterGroup.Mechanical,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true
            };

            yield return new ParameterInfo
            {
                Guid = ParameterIds.SoundPower2000HzInlet,
                Name = "SoundPower2000HzInlet",
                Type = RevitParameterType.Number,
                Group = RevitParameterGroup.Mechanical,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true
            };

            yield return new ParameterInfo
            {
                Guid = ParameterIds.SoundPower4000HzInlet,
                Name = "SoundPower4000HzInlet",
                Type = RevitParameterType.Number,
                Group = RevitParameterGroup.Mechanical,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true
            };

            yield return new ParameterInfo
            {
                Guid = ParameterIds.SoundPower8000HzInlet,
                Name = "SoundPower8000HzInlet",
                Type = RevitParameterType.Number,
                Group = RevitParameterGroup.Mechanical,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true
            };

            // Closes the inlet run; SoundPressureOutlet3m is its outlet counterpart.
            yield return new ParameterInfo
            {
                Guid = ParameterIds.SoundPressureInlet3m,
                Name = "SoundPressureInlet3m",
                Type = RevitParameterType.Number,
                Group = RevitParameterGroup.Mechanical,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true
            };

            // The outlet run mirrors the inlet one name for name. Each GUID constant must still
            // differ from its inlet twin, or ToDictionary throws.
            yield return new ParameterInfo
            {
                Guid = ParameterIds.SoundPower63HzOutlet,
                Name = "SoundPower63HzOutlet",
                Type = RevitParameterType.Number,
                Group = RevitParameterGroup.Mechanical,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true
            };

            yield return new ParameterInfo
            {
                Guid = ParameterIds.SoundPower125HzOutlet,
                Name = "SoundPower125HzOutlet",
                Type = RevitParameterType.Number,
                Group = RevitParameterGroup.Mechanical,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true
            };

            yield return new ParameterInfo
            {
                Guid = ParameterIds.SoundPower250HzOutlet,
                Name = "SoundPower250HzOutlet",
                Type = RevitParameterType.Number,
                Group = RevitParameterGroup.Mechanical,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true
            };

            yield return new ParameterInfo
            {
                Guid = ParameterIds.SoundPower500HzOutlet,
                Name = "SoundPower500HzOutlet",
                Type = RevitParameterType.Number,
                Group = RevitParameterGroup.Mechanical,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true
            };

            yield return new ParameterInfo
            {
                Guid = ParameterIds.SoundPower1000HzOutlet,
                Name = "SoundPower1000HzOutlet",
                Type = RevitParameterType.Number,
                Group = RevitParameterGroup.Mechanical,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true
            };

            yield return new ParameterInfo
            {
                Guid = ParameterIds.SoundPower2000HzOutlet,
                Name = "SoundPower2000HzOutlet",
                Type = RevitParameterType.Number,
                Group = RevitParameterGroup.Mechanical,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true
            };

            yield return new ParameterInfo
            {
                Guid = ParameterIds.SoundPower4000HzOutlet,
                Name = "SoundPower4000HzOutlet",
                Type = RevitParameterType.Number,
                Group = RevitParameterGroup.Mechanical,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true
            };

            yield return new ParameterInfo
            {
                Guid = ParameterIds.SoundPower8000HzOutlet,
                Name = "SoundPower8000HzOutlet",
                Type = RevitParameterType.Number,
                Group = RevitParameterGroup.Mechanical,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true
            };

            // This is the last yield. A new entry added after it becomes another PARAM line in the
            // temporary file and another lookup key.
            yield return new ParameterInfo
            {
                Guid = ParameterIds.SoundPressureOutlet3m,
                Name = "SoundPressureOutlet3m",
                Type = RevitParameterType.Number,
                Group = RevitParameterGroup.Mechanical,
                IsVisible = true,
                UserModifiable = true,
                HideWhenNoValue = true
            };
        }

        /// <summary>
        /// Looks up the entry whose Guid equals id. An unknown id gives the default for
        /// ParameterInfo rather than an exception, so callers must check the result.
        /// </summary>
        public ParameterInfo GetParameter(Guid id)
        {
            return parameters.GetValueOrDefault(id);
        }

        public IEnumerable<ParameterInfo> GetParameters()
        {
            // ToList builds a new list on each call, so callers can change the list without
            // touching the dictionary. Its order follows dictionary enumeration, which .NET does
            // not promise to match the yield order.
            return parameters.Values.ToList();
        }
    }
}
