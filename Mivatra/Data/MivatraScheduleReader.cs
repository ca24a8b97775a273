/*
 * Read requires a top-level Project element and throws if it is missing. When the Version
 * attribute is missing or not "301", it only logs a warning and carries on. It copies header
 * elements into a new MivatraSchedule, then appends one FanInfo for each child of Project/Fans
 * whose name starts with "Item". ReadFans yields fans lazily, but AddRange consumes them at once,
 * so the document is fully read before Read returns. Missing children never stop the read.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;
using Serilog;
using Mivatra.Logging.Serilog;
using System;
using System.Xml.XPath;

namespace Mivatra.Data
{
	/// <summary>
	/// Maps the quote schedule XML into a MivatraSchedule. All values stay as strings and absent
	/// elements become null.
	/// </summary>
	public class MivatraScheduleReader : IMivatraScheduleReader
	{
		#region Fields

		/// <summary>
		/// Logger scoped to this class by the constructor, used only for version warnings.
		/// </summary>
		private readonly ILogger logger;

		#endregion Fields

		#region Constructors

		public MivatraScheduleReader(ILogger logger)
		{
			// The parameter is replaced with what ForContextEx returns for this type. A null from
			// either the argument or that call throws ArgumentNullException.
			logger = logger?.ForContextEx<MivatraScheduleReader>() ?? throw new ArgumentNullException(nameof(logger));

			this.logger = logger;
		}

		#endregion Constructors

		#region Methods

		public IMivatraSchedule Read(XDocument document)
		{
			// "Project" is relative to the document node, so only a root element named Project
			// matches. A Project element nested deeper is not found.
			XElement project = document.XPathSelectElement("Project");

			if (project == null)
			{
				throw new MivatraScheduleReaderException("\"Project\" element not found");
			}

			// The ?. turns a missing attribute into null instead of throwing.
			var versionAttribute = project.Attribute("Version")?.Value;

			if (versionAttribute.IsNullOrWhiteSpace())
			{
				logger.Warning("\"Version\" attribute not found");
			}
			else
			{
				// The comparison is exact, so "3.01" or "301 " also logs the warning; the data is
				// still read.
				if (versionAttribute != "301")
                {
					logger.Warning("Attempting to read data from unrecognised version - Version: {Version}", versionAttribute);
				}
			}

			// Each lookup takes the first direct child of Project with that exact, case-sensitive
			// name. Value joins all descendant text. The "Builder" and "Contractor" elements feed
			// BuilderName and ContractorName.
			var schedule = new MivatraSchedule
			{
				ProjectName = project.Element("ProjectName")?.Value,
				BuilderName = project.Element("Builder")?.Value,
				ContractorName = project.Element("Contractor")?.Value,
				QuoteNumber = project.Element("QuoteNumber")?.Value,
				QuoteDate = project.Element("QuoteDate")?.Value,
				Revision = project.Element("Revision")?.Value
			};

			// ReadFans gets the whole document and selects Project/Fans again. It also gets the
			// schedule, so each fan links back to it.
			schedule.Fans.AddRange(ReadFans(document, schedule));

			return schedule;
		}

		private IEnumerable<FanInfo> ReadFans(XDocument document, IMivatraSchedule schedule)
		{
			// If there is no Fans element, fansElement is null and the ?? below gives an empty
			// sequence, so a schedule with no fans is valid.
			XElement fansElement = document.XPathSelectElement("Project/Fans");

			// Matches child elements whose names begin with "Item", e.g. Item1, Item2, Item10, in
			// document order. Other children are skipped, and so is any deeper nesting.
			IEnumerable<XElement> items = fansElement?.XPathSelectElements("*[starts-with(name(), 'Item')]") ?? Enumerable.Empty<XElement>();

			foreach (var item in items)
			{
				// A missing child element leaves its property null, and a repeated one contributes
				// only its first occurrence.
				var fan = new FanInfo(schedule)
				{
					Location = item.Element("Location")?.Value,
					Designation = item.Element("Designation")?.Value,
					Manufacturer = item.Element("Manufacturer")?.Value,
					CatalogueNo = item.Element("Code")?.Value,
					Description = item.Element("Description")?.Value,
					SerialNumber = item.Element("SerialNumber")?.Value,
					OrderNumber = item.Element("OrderNumber")?.Value,
					ImpellerType = item.Element("ImpellerType")?.Value,
					RequiredAirVolume = item.Element("RequiredVolume")?.Value,
					StaticPressure = item.Element("RequiredPressure")?.Value,
					TotalPressure = item.Element("TotalPressure")?.Value,
					ActualAirVolume = item.Element("Volume")?.Value,
					ActualStaticPressure = item.Element("Pressure")?.Value,
					Speed = item.Element("FanSpeed")?.Value,
					MotorPower = item.Element("MotorPower")?.Value,
					MotorFrame = item.Element("MotorFrame")?.Value,
					MotorType = item.Element("MotorType")?.Value,
					ElectricalSupply = item.Element("ElecSupply")?.Value,
					FullLoadCurrent = item.Element("FullLoadCurrent")?.Value,
					StartCurrent = item.Element("StartCurrent")?.Value,
					MotorSpeed = item.Element("MotorSpeed")?.Value,
					PitchAngle = item.Element("PitchAngle")?.Value,
					NominalDiameter = item.Element("NominalDiameter")?.Value,
					HubDiameter = item.Element("HubDiameter")?.Value,
					TotalEfficiency = item.Element("TotalEfficiency")?.Value,
					ImpellerAbsPower = item.Element("ImpellerAbsPower")?.Value,
					ImpellerPeakPower = item.Element("ImpellerPeakPower")?.Value,
					ImpellerStaticEfficiency = item.Element("ImpellerStaticEfficiency")?.Value,
					BladeMaterial = item.Element("BladeMaterial")?.Value,
					OutletVelocity = item.Element("OutlVelocity")?.Value,
					Quantity = item.Element("Quantity")?.Value,
					Weight = item.Element("Weight")?.Value,
					SoundPowerInlet63Hz = item.Element("SndPwrI63Hz")?.Value,
					SoundPowerInlet125Hz = item.Element("SndPwrI125Hz")?.Value,
					SoundPowerInlet250Hz = item.Element("SndPwrI250Hz")?.Value,
					SoundPowerInlet500Hz = item.Element("SndPwrI500Hz")?.Value,
					SoundPowerInlet1000Hz = item.Element("SndPwrI1000Hz")?.Value,
					SoundPowerInlet2000Hz = item.Element("SndPwrI2000Hz")?.Value,
					SoundPowerInlet4000Hz = item.Element("SndPwrI4000Hz")?.Value,
					SoundPowerInlet8000Hz = item.Element("SndPwrI8000Hz")?.Value,
					InletdB = item.Element("InletdB")?.Value,
					SoundPowerOutlet63Hz = item.Element("SndPwrO63Hz")?.Value,
					SoundPowerOutlet125Hz = item.Element("SndPwrO125Hz")?.Value,
					SoundPowerOutlet250Hz = item.Element("SndPwrO250Hz")?.Value,
					SoundPowerOutlet500Hz = item.Element("SndPwrO500Hz")?.Value,
					SoundPowerOutlet1000Hz = item.Element("SndPwrO1000Hz")?.Value,
					SoundPowerOutlet2000Hz = item.Element("SndPwrO2000Hz")?.Value,
					SoundPowerOutlet4000Hz = item.Element("SndPwrO4000Hz")?.Value,
					SoundPowerOutlet8000Hz = item.Element("SndPwrO8000Hz")?.Value,
					OutletdB = item.Element("OutletdB")?.Value,
					Drawing = item.Element("Drawing")?.Value
				};

				// Each fan is built only when the caller enumerates, so the document must not
				// change before AddRange consumes the sequence.
				yield return fan;
			}
		}

		#endregion Methods
	}
}
