/*
 * Holds one fan item from a quote schedule, with a link back to the schedule that holds it.
 * MivatraScheduleReader fills every data property as a string copied from XML element text.
 * Numbers and units are never parsed, and any field may be null. Several properties come from
 * elements with different names, noted below.
 */
using System.Diagnostics;

namespace Mivatra.Data
{
    /// <summary>
    /// The debugger shows each fan by its Designation, which is blank when that element was absent.
    /// </summary>
    [DebuggerDisplay("{Designation}")]
	public class FanInfo : IFanInfo
	{
		public FanInfo(IMivatraSchedule schedule)
		{
			// The reader passes the schedule it is filling, so each fan can reach project-level
			// data such as QuoteNumber.
			Schedule = schedule ?? throw new System.ArgumentNullException(nameof(schedule));
		}

		public IMivatraSchedule Schedule { get; }

		/// <summary>
		/// ActualAirVolume and ActualStaticPressure come from the "Volume" and "Pressure" elements.
		/// </summary>
		public string ActualAirVolume { get; set; }
		public string ActualStaticPressure { get; set; }
		public string BladeMaterial { get; set; }
		/// <summary>
		/// CatalogueNo is read from the "Code" element.
		/// </summary>
		public string CatalogueNo { get; set; }
		public string Description { get; set; }
		public string Designation { get; set; }
		public string Drawing { get; set; }
		/// <summary>
		/// Read from the "ElecSupply" element.
		/// </summary>
		public string ElectricalSupply { get; set; }
		public string FullLoadCurrent { get; set; }
		public string HubDiameter { get; set; }
		public string ImpellerAbsPower { get; set; }
		public string ImpellerPeakPower { get; set; }
		public string ImpellerStaticEfficiency { get; set; }
		public string ImpellerType { get; set; }
		public string InletdB { get; set; }
		public string Location { get; set; }
		public string Manufacturer { get; set; }
		public string MotorFrame { get; set; }
		public string MotorPower { get; set; }
		public string MotorSpeed { get; set; }
		public string MotorType { get; set; }
		public string NominalDiameter { get; set; }
		public string OrderNumber { get; set; }
		public string OutletdB { get; set; }
		/// <summary>
		/// Read from the "OutlVelocity" element.
		/// </summary>
		public string OutletVelocity { get; set; }
		public string PitchAngle { get; set; }
		public string Quantity { get; set; }
		/// <summary>
		/// RequiredAirVolume comes from "RequiredVolume".
		/// </summary>
		public string RequiredAirVolume { get; set; }
		public string SerialNumber { get; set; }
		/// <summary>
		/// The sound power properties cover the bands from 63 Hz to 8000 Hz. Inlet values come from
		/// the SndPwrI… elements and outlet values from SndPwrO…, e.g. SndPwrO250Hz.
		/// </summary>
		public string SoundPowerInlet1000Hz { get; set; }
		public string SoundPowerInlet125Hz { get; set; }
		public string SoundPowerInlet2000Hz { get; set; }
		public string SoundPowerInlet250Hz { get; set; }
		public string SoundPowerInlet4000Hz { get; set; }
		public string SoundPowerInlet500Hz { get; set; }
		public string SoundPowerInlet63Hz { get; set; }
		public string SoundPowerInlet8000Hz { get; set; }
		public string SoundPowerOutlet1000Hz { get; set; }
		public string SoundPowerOutlet125Hz { get; set; }
		public string SoundPowerOutlet2000Hz { get; set; }
		public string SoundPowerOutlet250Hz { get; set; }
		public string SoundPowerOutlet4000Hz { get; set; }
		public string SoundPowerOutlet500Hz { get; set; }
		public string SoundPowerOutlet63Hz { get; set; }
		public string SoundPowerOutlet8000Hz { get; set; }
		/// <summary>
		/// Read from "FanSpeed", separate from MotorSpeed, which has its own element.
		/// </summary>
		public string Speed { get; set; }
		public string StartCurrent { get; set; }
		/// <summary>
		/// Holds the required pressure ("RequiredPressure"), not the actual one.
		/// </summary>
		public string StaticPressure { get; set; }
		public string TotalEfficiency { get; set; }
		public string TotalPressure { get; set; }
		public string Weight { get; set; }
	}
}
