/*
 * A read-only record of one fan in a schedule. Every member except Schedule is a string, covering
 * airflow, pressure, motor, electrical, physical and sound data.
 */
namespace Mivatra.Data
{
    public interface IFanInfo
    {
        /// <summary>
        /// The schedule this fan belongs to; IMivatraSchedule.Fans lists fans in the other
        /// direction.
        /// </summary>
        IMivatraSchedule Schedule { get; }
        /// <summary>
        /// Values stay as raw text. The Revit.Data parser interfaces, such as those for current,
        /// power, angle and percentage, take strings like these and return numbers.
        /// </summary>
        string ActualAirVolume { get; }
        string ActualStaticPressure { get; }
        string BladeMaterial { get; }
        string CatalogueNo { get; }
        string Description { get; }
        string Designation { get; }
        string Drawing { get; }
        string ElectricalSupply { get; }
        string FullLoadCurrent { get; }
        string HubDiameter { get; }
        string ImpellerAbsPower { get; }
        string ImpellerPeakPower { get; }
        string ImpellerStaticEfficiency { get; }
        string ImpellerType { get; }
        string InletdB { get; }
        string Location { get; }
        string Manufacturer { get; }
        string MotorFrame { get; }
        string MotorPower { get; }
        string MotorSpeed { get; }
        string MotorType { get; }
        string NominalDiameter { get; }
        string OrderNumber { get; }
        string OutletdB { get; }
        string OutletVelocity { get; }
        string PitchAngle { get; }
        string Quantity { get; }
        string RequiredAirVolume { get; }
        string SerialNumber { get; }
        /// <summary>
        /// Sound power is given per octave band from 63 Hz to 8000 Hz, with eight bands each for
        /// inlet and outlet. The members are declared in alphabetical order, not frequency order.
        /// </summary>
        string SoundPowerInlet1000Hz { get; }
        string SoundPowerInlet125Hz { get; }
        string SoundPowerInlet2000Hz { get; }
        string SoundPowerInlet250Hz { get; }
        string SoundPowerInlet4000Hz { get; }
        string SoundPowerInlet500Hz { get; }
        string SoundPowerInlet63Hz { get; }
        string SoundPowerInlet8000Hz { get; }
        string SoundPowerOutlet1000Hz { get; }
        string SoundPowerOutlet125Hz { get; }
        string SoundPowerOutlet2000Hz { get; }
        string SoundPowerOutlet250Hz { get; }
        string SoundPowerOutlet4000Hz { get; }
        string SoundPowerOutlet500Hz { get; }
        string SoundPowerOutlet63Hz { get; }
        string SoundPowerOutlet8000Hz { get; }
        string Speed { get; }
        string StartCurrent { get; }
        string StaticPressure { get; }
        string TotalEfficiency { get; }
        string TotalPressure { get; }
        string Weight { get; }
    }
}
