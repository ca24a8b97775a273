/*
 * Loads one family type from a family file into the active Revit document and fills its parameters
 * from a fan's data, as one unit of work run with a UIApplication. Execute opens a transaction,
 * and LoadType brings in the type named TypeName. When the fan has a designation, LoadType then
 * moves instances off any type already named that way, deletes it and renames the loaded type.
 * UpdateParameters writes each fan field through an updater, turning text into numbers with the
 * Parse helpers. LoadTypeIdleWorkItemFactory holds the shared parsers and services and hands them
 * to each new item along with the fan, family file and type name.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Mivatra.Data;
using Mivatra.Logging.Serilog;
using Mivatra.Revit.Data;
using Mivatra.Revit.DB;
using Mivatra.Revit.Parameters;
using System;
using System.Linq;
using System.IO;
using System.Threading;
using ILogger = Serilog.ILogger;

namespace Mivatra.Revit.Services
{
    /// <summary>
    /// Each instance carries one fan, one family file and one type name, fixed at construction; the
    /// parsers and services are used only through the Parse helpers and UpdateParameters.
    /// </summary>
    internal class LoadTypeIdleWorkItem : ILoadTypeIdleWorkItem
    {
        private readonly ILogger logger;
        private readonly IParameterInfoService parameterInfoService;
        private readonly IParameterServiceFactory parameterServiceFactory;
        private readonly IParameterUpdaterFactory parameterUpdaterFactory;
        private readonly ILoudnessParser loudnessParser;
        private readonly IMotorSpeedParser motorSpeedParser;
        private readonly IElectricalPowerParser electricalPowerParser;
        private readonly IElectricalCurrentParser electricalCurrentParser;
        private readonly IElectricalSupplyParser electricalSupplyParser;
        private readonly IAngleParser angleParser;
        private readonly IPercentageParser percentageParser;

        public LoadTypeIdleWorkItem
        (
            IFanInfo fan,
            FileInfo family,
            string typeName,
            IParameterInfoService parameterInfoService,
            IParameterServiceFactory parameterServiceFactory,
            IParameterUpdaterFactory parameterUpdaterFactory,
            ILoudnessParser loudnessParser,
            IMotorSpeedParser motorSpeedParser,
            IElectricalPowerParser electricalPowerParser,
            IElectricalCurrentParser electricalCurrentParser,
            IElectricalSupplyParser electricalSupplyParser,
            IAngleParser angleParser,
            IPercentageParser percentageParser,
            ILogger logger)
        {
            Fan = fan ?? throw new ArgumentNullException(nameof(fan));
            Family = family ?? throw new ArgumentNullException(nameof(family));
            // A null name, or one that AsNullIfEmptyOrWhiteSpace turns into null, throws
            // ArgumentException rather than ArgumentNullException, so a blank name never reaches
            // LoadFamilySymbol.
            TypeName = typeName?.AsNullIfEmptyOrWhiteSpace() ?? throw new ArgumentException($"{nameof(typeName)} cannot be null or whitespace", nameof(typeName));
            this.parameterInfoService = parameterInfoService ?? throw new ArgumentNullException(nameof(parameterInfoService));
            this.parameterServiceFactory = parameterServiceFactory ?? throw new ArgumentNullException(nameof(parameterServiceFactory));
            this.parameterUpdaterFactory = parameterUpdaterFactory ?? throw new ArgumentNullException(nameof(parameterUpdaterFactory));
            this.loudnessParser = loudnessParser ?? throw new ArgumentNullException(nameof(loudnessParser));
            this.motorSpeedParser = motorSpeedParser ?? throw new ArgumentNullException(nameof(motorSpeedParser));
            this.electricalPowerParser = electricalPowerParser ?? throw new ArgumentNullException(nameof(electricalPowerParser));
            this.electricalCurrentParser = electricalCurrentParser ?? throw new ArgumentNullException(nameof(electricalCurrentParser));
            this.electricalSupplyParser = electricalSupplyParser ?? throw new ArgumentNullException(nameof(electricalSupplyParser));
            this.angleParser = angleParser ?? throw new ArgumentNullException(nameof(angleParser));
            this.percentageParser = percentageParser ?? throw new ArgumentNullException(nameof(percentageParser));
            this.logger = logger?.ForContextEx<LoadTypeIdleWorkItem>() ?? throw new ArgumentNullException(nameof(logger));
        }

        /// <summary>
        /// The document comes from the active UI document. The name the type ends up with is the
        /// fan's designation when that has non-blank text, and TypeName otherwise; for example
        /// TypeName "Size 500" with designation "EF-01" loads "Size 500" and renames it "EF-01".
        /// </summary>
        public void Execute(UIApplication application, CancellationToken cancellationToken)
        {
            logger.Information("Loading Type - Name: {TypeName}, Family: {FamilyName}, Path: {FamilyPath}", TypeName, Path.GetFileNameWithoutExtension(Family.Name), Family.Directory?.FullName);

            var uiDoc = application.ActiveUIDocument;
            var doc = uiDoc.Document;
            var actualTypeName = Fan.Designation?.AsNullIfEmptyOrWhiteSpace() ?? TypeName;

            // Loading, any delete and rename, and all parameter writes happen inside this one
            // transaction. An exception, including the OperationCanceledException from a cancelled
            // token, skips Commit, and disposing a started, uncommitted Revit transaction rolls it
            // back, so a failed run leaves no partly loaded type behind.
            using (var t = new Transaction(doc))
            {
                t.Start($"Load Type \"{actualTypeName}\"");

                var symbol = LoadType(actualTypeName, doc, cancellationToken);
                UpdateParameters(symbol);

                t.Commit();
            }
        }

        public FileInfo Family { get; }
        public IFanInfo Fan { get; }
        public string TypeName { get; }

        /// <summary>
        /// Returns the symbol that now holds the fan's type, named actualTypeName. The family's
        /// types are collected before loading, so they show the state the load is about to change:
        /// whether TypeName already exists, and whether a type named actualTypeName must be
        /// replaced.
        /// </summary>
        private FamilySymbol LoadType(string actualTypeName, Document doc, CancellationToken cancellationToken)
        {
            logger.Information("Loading Type - Name: {TypeName}, Family: {FamilyName}, Path: {FamilyPath}", TypeName, Path.GetFileNameWithoutExtension(Family.Name), Family.Directory?.FullName);

            // The family in the document is matched by the file name without its extension,
            // ignoring case; if none matches, types stays null and every later lookup in it yields
            // null.
            var familyName = Path.GetFileNameWithoutExtension(Family.Name);
            var families = doc.Filter<Family>().ToArray();

            cancellationToken.ThrowIfCancellationRequested();

            var family = families.FirstOrDefault(x => x.Name.Equals(familyName, StringComparison.InvariantCultureIgnoreCase));
            var types = family?.GetFamilySymbols().ToList();
            // existingType is looked up only for the warning below; the load runs whether or not
            // it exists.
            var existingType = types?.FirstOrDefault(x => x.Name.Equals(TypeName, StringComparison.InvariantCultureIgnoreCase));

            if (existingType != null)
            {
                logger.Warning("Type already exists and will be updated - Name: {TypeName}, Family: {FamilyName}", existingType.Name, existingType.FamilyName);
            }

            // Loads the single type TypeName from the family file; a false result throws
            // LoadTypeFailedException, which leaves the caller's transaction uncommitted.
            if (!doc.LoadFamilySymbol(Family.FullName, TypeName, out var symbol))
            {
                throw new LoadTypeFailedException($"Failed to load Type \"{TypeName}\" into active Document");
            }

            // Cancellation is checked before and after the load but not during the rename step, so
            // once renaming starts it runs to the end.
            cancellationToken.ThrowIfCancellationRequested();

            // This is an ordinal, case-sensitive test, so names that differ only in case still go
            // through the rename.
            if (actualTypeName != TypeName)
            {
                var existingActualType = types?.FirstOrDefault(x => x.Name.Equals(actualTypeName, StringComparison.InvariantCultureIgnoreCase));

                // The loaded symbol itself may be that type when the names differ only in case;
                // it is then renamed, not deleted.
                if (existingActualType != null && existingActualType.Id != symbol.Id)
                {
                    // Instances of the old type are moved to the loaded symbol before the old type
                    // is deleted, so they stay in the model; deleting before renaming leaves
                    // actualTypeName free for the loaded symbol.
                    var instances = doc.FilterInstances(existingActualType).ToList();

                    if (instances.Any())
                    {
                        foreach (var instance in instances)
                        {
                            instance.Symbol = symbol;
                        }
                    }

                    logger.Information("Deleting existing Type - ID: {ExistingTypeId}, Name: {ExistingTypeName}", existingActualType.Id.IntegerValue, existingActualType.Name);

                    doc.Delete(existingActualType.Id);
                }

                logger.Information("Renaming loaded Type - From: {FromTypeName}, To: {ToTypeName}", symbol.Name, actualTypeName);
                symbol.Name = actualTypeName;
            }

            return symbol;
        }

        /// <summary>
        /// Degrees become radians; for example "90" gives about 1.5708. Like the other helpers,
        /// text the parser rejects gives null.
        /// </summary>
        private double? ParseAngle(string text)
        {
            return angleParser.TryParse(text, out var parsedValue) ? parsedValue * (Math.PI / 180) : (double?)null;
        }

        /// <summary>
        /// The parsed current is passed on without scaling.
        /// </summary>
        private double? ParseElectricalCurrent(string text)
        {
            return electricalCurrentParser.TryParse(text, out var parsedValue) ? (double?)parsedValue : null;
        }

        /// <summary>
        /// The parsed value is multiplied by 1000 and then by 10.7639104167097, the square feet in
        /// a square metre; for example 1.5 gives 1500 and then about 16145.87.
        /// </summary>
        private double? ParseElectricalPower(string text)
        {
            return electricalPowerParser.TryParse(text, out var parsedValue) ? parsedValue * 1000 * 10.7639104167097 : (double?)null;
        }

        private IElectricalSupply ParseElectricalSupply(string text)
        {
            return electricalSupplyParser.TryParse(text, out var parsedValue) ? parsedValue : null;
        }

        /// <summary>
        /// double.TryParse reads the text with the current culture, and the result is divided by
        /// 304.8, the millimetres in a foot; for example "500" gives about 1.6404.
        /// </summary>
        private double? ParseLength(string text)
        {
            return double.TryParse(text, out var parsedValue) ? parsedValue * (1 / 304.8) : (double?)null;
        }

        private double? ParseLitresPerSecond(string text)
        {
            // Litres per second to cubic feet per second. For example, 1000 / 28.316847
            // gives about 35.31467.
            return double.TryParse(text, out var parsedValue) ? parsedValue / 28.316847 : (double?)null;
        }

        private ILoudness ParseLoudness(string text)
        {
            return loudnessParser.TryParse(text, out var parsedValue) ? parsedValue : null;
        }

        /// <summary>
        /// Returns the whole number the motor speed parser yields, with no further scaling.
        /// </summary>
        private int? ParseMotorPoles(string text)
        {
            return motorSpeedParser.TryParse(text, out var parsedValue) ? (int?)parsedValue : null;
        }

        /// <summary>
        /// Turns a percentage into a fraction; for example "75" gives 0.75.
        /// </summary>
        private double? ParsePercentage(string text)
        {
            return percentageParser.TryParse(text, out var parsedValue) ? parsedValue / 100 : (double?)null;
        }

        /// <summary>
        /// double.TryParse reads the text with the current culture; the value is multiplied by
        /// 0.3048, the metres in a foot, so "250" gives 76.2.
        /// </summary>
        private double? ParsePressure(string text)
        {
            return double.TryParse(text, out var parsedValue) ? parsedValue * 0.3048 : (double?)null;
        }

        /// <summary>
        /// Writes the fan's fields to parameters of the loaded type through one updater. Fields
        /// given with a converter are first turned into numbers by the Parse helpers; the others
        /// are passed as they are.
        /// </summary>
        private void UpdateParameters(FamilySymbol symbol)
        {
            // The parameter service is created for the symbol's own document and disposed when
            // this block ends, so the updater built on it is used only inside the block.
            using (var paramServ = parameterServiceFactory.CreateParameterService(symbol.Document, parameterInfoService))
            {
                var updater = parameterUpdaterFactory.CreateUpdater(symbol, parameterInfoService, paramServ);

                updater.Set(BuiltInParameter.ALL_MODEL_MANUFACTURER, Fan.Manufacturer);
                updater.Set(BuiltInParameter.ALL_MODEL_DESCRIPTION, Fan.Description);
                updater.Set(ParameterIds.QuoteNumber, Fan.Schedule.QuoteNumber);
                updater.Set(ParameterIds.Location, Fan.Location);
                updater.Set(ParameterIds.ComponentID, Fan.Designation);
                updater.Set(ParameterIds.ProductCode, Fan.CatalogueNo);
                updater.Set(ParameterIds.SerialNumber, Fan.SerialNumber);
                updater.Set(ParameterIds.OrderNumber, Fan.OrderNumber);
                updater.Set(ParameterIds.FanType, Fan.ImpellerType);
                updater.Set(ParameterIds.AirFlowDesign, Fan.RequiredAirVolume, x => ParseLitresPerSecond(x));
                updater.Set(ParameterIds.StaticPressureDesign, Fan.StaticPressure, x => ParsePressure(x));
                updater.Set(ParameterIds.TotalPressure, Fan.TotalPressure, x => ParsePressure(x));
                updater.Set(ParameterIds.AirFlow, Fan.ActualAirVolume, x => ParseLitresPerSecond(x));
                updater.Set(ParameterIds.StaticPressure, Fan.ActualStaticPressure, x => ParsePressure(x));
                updater.Set(ParameterIds.RotationSpeed, Fan.Speed);
                updater.Set(ParameterIds.ElectricMotorSize, Fan.MotorPower, x => ParseElectricalPower(x));
                updater.Set(ParameterIds.ElectricMotorFrame, Fan.MotorFrame);
                updater.Set(ParameterIds.ElectricMotorType, Fan.MotorType);

                // The supply text is parsed once and split into voltage, phase and frequency; if
                // it does not parse, all three are given null.
                var elecSupply = ParseElectricalSupply(Fan.ElectricalSupply);
                // The voltage is multiplied by 10.7639104167097, as power is; for example 400
                // gives about 4305.56.
                updater.Set(ParameterIds.SupplyVoltage, elecSupply?.Voltage, x => x * 10.7639104167097);
                updater.Set(ParameterIds.SupplyPhase, elecSupply?.Phase);
                updater.Set(ParameterIds.SupplyFrequency, elecSupply?.Frequency);
                updater.Set(ParameterIds.ElectricMotorFullLoadAmps, Fan.FullLoadCurrent, x => ParseElectricalCurrent(x));
                updater.Set(ParameterIds.StartCurrent, Fan.StartCurrent, x => ParseElectricalCurrent(x));
                updater.Set(ParameterIds.ElectricMotorPoles, Fan.MotorSpeed, x => ParseMotorPoles(x));
                updater.Set(ParameterIds.ImpellerPitch, Fan.PitchAngle, x => ParseAngle(x));
                updater.Set(ParameterIds.NominalDiameter, Fan.NominalDiameter, x => ParseLength(x));
                updater.Set(ParameterIds.HubDiameter, Fan.HubDiameter, x => ParseLength(x));
                updater.Set(ParameterIds.FanTotalEfficiency, Fan.TotalEfficiency, x => ParsePercentage(x));
                updater.Set(ParameterIds.FanAbsorbedPower, Fan.ImpellerAbsPower, x => ParseElectricalPower(x));
                updater.Set(ParameterIds.PowerPeak, Fan.ImpellerPeakPower, x => ParseElectricalPower(x));
                updater.Set(ParameterIds.FanStaticEfficiency, Fan.ImpellerStaticEfficiency, x => ParsePercentage(x));
                updater.Set(ParameterIds.ImpellerBladeMaterial, Fan.BladeMaterial);
                updater.Set(ParameterIds.OutletVelocity, Fan.OutletVelocity);
                // Text that is not a whole number leaves the quantity empty, as the other
                // conversions do.
                updater.Set(ParameterIds.FanQuantity, Fan.Quantity, x => int.TryParse(x, out var quantity) ? quantity : (int?)null);
                updater.Set(ParameterIds.ShippingMass, Fan.Weight);
                updater.Set(ParameterIds.SoundPower63HzInlet, Fan.SoundPowerInlet63Hz);
                updater.Set(ParameterIds.SoundPower125HzInlet, Fan.SoundPowerInlet125Hz);
                updater.Set(ParameterIds.SoundPower250HzInlet, Fan.SoundPowerInlet250Hz);
                updater.Set(ParameterIds.SoundPower500HzInlet, Fan.SoundPowerInlet500Hz);
                updater.Set(ParameterIds.SoundPower1000HzInlet, Fan.SoundPowerInlet1000Hz);
                updater.Set(ParameterIds.SoundPower2000HzInlet, Fan.SoundPowerInlet2000Hz);
                updater.Set(ParameterIds.SoundPower4000HzInlet, Fan.SoundPowerInlet4000Hz);
                updater.Set(ParameterIds.SoundPower8000HzInlet, Fan.SoundPowerInlet8000Hz);
                // Only the dB part of the parsed loudness is written; text that does not parse
                // gives null.
                updater.Set(ParameterIds.SoundPressureInlet3m, Fan.InletdB, x => ParseLoudness(x)?.dB);
                updater.Set(ParameterIds.SoundPower63HzOutlet, Fan.SoundPowerOutlet63Hz);
                updater.Set(ParameterIds.SoundPower125HzOutlet, Fan.SoundPowerOutlet125Hz);
                updater.Set(ParameterIds.SoundPower250HzOutlet, Fan.SoundPowerOutlet250Hz);
                updater.Set(ParameterIds.SoundPower500HzOutlet, Fan.SoundPowerOutlet500Hz);
                updater.Set(ParameterIds.SoundPower1000HzOutlet, Fan.SoundPowerOutlet1000Hz);
                updater.Set(ParameterIds.SoundPower2000HzOutlet, Fan.SoundPowerOutlet2000Hz);
                updater.Set(ParameterIds.SoundPower4000HzOutlet, Fan.SoundPowerOutlet4000Hz);
                updater.Set(ParameterIds.SoundPower8000HzOutlet, Fan.SoundPowerOutlet8000Hz);
                updater.Set(ParameterIds.SoundPressureOutlet3m, Fan.OutletdB, x => ParseLoudness(x)?.dB);
            }
        }
    }

    /// <summary>
    /// Holds the services and parsers shared by all work items and passes them, with the fan,
    /// family file and type name, to each LoadTypeIdleWorkItem it creates.
    /// </summary>
    internal class LoadTypeIdleWorkItemFactory : ILoadTypeIdleWorkItemFactory
    {
        private readonly IParameterInfoService parameterInfoService;
        private readonly IParameterServiceFactory parameterServiceFactory;
        private readonly IParameterUpdaterFactory parameterUpdaterFactory;
        private readonly ILoudnessParser loudnessParser;
        private readonly IMotorSpeedParser motorSpeedParser;
        private readonly IElectricalPowerParser electricalPowerParser;
        private readonly IElectricalCurrentParser electricalCurrentParser;
        private readonly IElectricalSupplyParser electricalSupplyParser;
        private readonly IAngleParser angleParser;
        private readonly IPercentageParser percentageParser;
        private readonly ILogger logger;

        public LoadTypeIdleWorkItemFactory
        (
            IParameterInfoService parameterInfoService,
            IParameterServiceFactory parameterServiceFactory,
            IParameterUpdaterFactory parameterUpdaterFactory,
            ILoudnessParser loudnessParser,
            IMotorSpeedParser motorSpeedParser,
            IElectricalPowerParser electricalPowerParser,
            IElectricalCurrentParser electricalCurrentParser,
            IElectricalSupplyParser electricalSupplyParser,
            IAngleParser angleParser,
            IPercentageParser percentageParser,
            ILogger logger)
        {
            this.parameterInfoService = parameterInfoService ?? throw new ArgumentNullException(nameof(parameterInfoService));
            this.parameterServiceFactory = parameterServiceFactory ?? throw new ArgumentNullException(nameof(parameterServiceFactory));
            this.parameterUpdaterFactory = parameterUpdaterFactory ?? throw new ArgumentNullException(nameof(parameterUpdaterFactory));
            this.loudnessParser = loudnessParser ?? throw new ArgumentNullException(nameof(loudnessParser));
            this.motorSpeedParser = motorSpeedParser ?? throw new ArgumentNullException(nameof(motorSpeedParser));
            this.electricalPowerParser = electricalPowerParser ?? throw new ArgumentNullException(nameof(electricalPowerParser));
            this.electricalCurrentParser = electricalCurrentParser ?? throw new ArgumentNullException(nameof(electricalCurrentParser));
            this.electricalSupplyParser = electricalSupplyParser ?? throw new ArgumentNullException(nameof(electricalSupplyParser));
            this.angleParser = angleParser ?? throw new ArgumentNullException(nameof(angleParser));
            this.percentageParser = percentageParser ?? throw new ArgumentNullException(nameof(percentageParser));
            this.logger = logger?.ForContextEx<LoadTypeIdleWorkItemFactory>() ?? throw new ArgumentNullException(nameof(logger));
        }

        public ILoadTypeIdleWorkItem CreateWorkItem(IFanInfo fan, FileInfo family, string typeName)
        {
            // The logger passed on is the one already set up for the factory, and the item's
            // constructor calls ForContextEx on it again with its own type. A null fan or family,
            // or a blank type name, throws from that constructor.
            return new LoadTypeIdleWorkItem(fan, family, typeName, parameterInfoService, parameterServiceFactory, parameterUpdaterFactory, loudnessParser, motorSpeedParser, electricalPowerParser, electricalCurrentParser, electricalSupplyParser, angleParser, percentageParser, logger);
        }
    }
}
