/*
 * Presents one fan record as bindable values for a view, and offers commands to open the family's
 * folder, load the fan type into Revit, and cancel a load in progress. Text fields from the fan
 * are parsed on each read into nullable numbers, with loudness accepted only when measured at 3 m.
 * The family file path is built from the selection program's drawing directory plus the drawing's
 * relative path and family name. LoadType makes a fresh cancellation source, raises IsLoadingType,
 * and awaits a work item on the Revit idle worker. It then marks the status as loaded, or hands
 * the failure to the shared context. Dispose detaches the context handler and disposes the token
 * source.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Input;
using Serilog;
using Mivatra.ComponentModel;
using Mivatra.Data;
using Mivatra.Logging.Serilog;
using Mivatra.Revit;
using Mivatra.Revit.Data;
using Mivatra.Revit.Services;
using Mivatra.Windows.Input;
using Mivatra.Windows.ViewModels;

namespace Mivatra.Revit.UI.Windows {

    public class FanViewModel : ViewModel, IFanViewModel {

        private readonly IFanViewModelContext context;
        private readonly ILoudnessParser loudnessParser;
        private readonly IMivatraSelectionProgramContext selectionProgramContext;
        private readonly IRevitIdleWorker worker;
        private readonly ILoadTypeIdleWorkItemFactory loadTypeIdleWorkItemFactory;
        private readonly ILogger logger;
        /// <summary>
        /// Replaced on every LoadType call and null before the first one, so Cancel and
        /// CanExecuteCancelCommand treat null as nothing to cancel.
        /// </summary>
        private CancellationTokenSource? cancellationTokenSource;
        private bool isLoadingType;

        public FanViewModel(IFanInfo fan, IFanViewModelContext context, IDrawingViewModel? drawing, TypeStatusViewModel? status, ILoudnessParser loudnessParser, IMivatraSelectionProgramContext selectionProgramContext, IRevitIdleWorker worker, ILoadTypeIdleWorkItemFactory loadTypeIdleWorkItemFactory, ILogger logger) {
            Fan = fan ?? throw new ArgumentNullException(nameof(fan));
            Drawing = drawing;
            Status = status;
            this.context = context ?? throw new ArgumentNullException(nameof(context));
            this.loudnessParser = loudnessParser ?? throw new ArgumentNullException(nameof(loudnessParser));
            this.selectionProgramContext = selectionProgramContext ?? throw new ArgumentNullException(nameof(selectionProgramContext));
            this.worker = worker ?? throw new ArgumentNullException(nameof(worker));
            this.loadTypeIdleWorkItemFactory = loadTypeIdleWorkItemFactory ?? throw new ArgumentNullException(nameof(loadTypeIdleWorkItemFactory));
            // A null logger makes the conditional call yield null, so the same throw also covers a
            // null ForContextEx result.
            this.logger = logger?.ForContextEx<FanViewModel>() ?? throw new ArgumentNullException(nameof(logger));

            OpenFolderCommand = new RelayCommand(OpenFolder);
            LoadTypeCommand = new RelayCommand(LoadType, CanExecuteLoadTypeCommand);
            CancelCommand = new RelayCommand(Cancel, CanExecuteCancelCommand);

            // The context holds a reference to this view model through this handler until Dispose
            // removes it.
            context.PropertyChanged += OnContextPropertyChanged;
        }

        public void Dispose() {

            context.PropertyChanged -= OnContextPropertyChanged;

            cancellationTokenSource?.Dispose();
        }

        private void Cancel() {
            // Comparing with false excludes both a null source and one already cancelled, so a
            // second Cancel does nothing.
            if (cancellationTokenSource?.IsCancellationRequested == false) {
                logger.Information("Cancelling");
                cancellationTokenSource.Cancel();

                // CanExecuteCancelCommand now returns false, so the button is told to disable
                // itself.
                OnCanExecuteCancelCommandChanged();
            }
        }

        public ICommand CancelCommand { get; }

        private bool CanExecuteCancelCommand() {
            // Enabled only while a load runs and its token has not yet been cancelled.
            return IsLoadingType && cancellationTokenSource?.IsCancellationRequested == false;
        }

        private bool CanExecuteLoadTypeCommand() {
            return context.CanLoadFanType;
        }

        public string CatalogueNo => Fan.CatalogueNo;

        /// <summary>
        /// Uses the current culture; null or unparsable text gives null, e.g. "12.5" gives 12.5 and
        /// "n/a" gives null.
        /// </summary>
        public double? Current => TryParseDouble(Fan.FullLoadCurrent, out var value) ? value : default(double?);

        public string Designation => Fan.Designation;

        public int? Diameter => TryParseInt(Fan.NominalDiameter, out var value) ? value : default(int?);

        public IDrawingViewModel? Drawing { get; }

        /// <summary>
        /// False both when no path can be resolved and when the resolved file is absent; each read
        /// checks the disk again.
        /// </summary>
        public bool FamilyFileExists => this.GetFamilyFile()?.Exists ?? false;

        public IFanInfo Fan { get; }

        private FileInfo? GetFamilyFile() {

            if (selectionProgramContext.DrawingDirectory is not null) {
                try {
                    // Example: drawing directory C:\D, Path "Fans\Axial" and FamilyName "AX100"
                    // give C:\D\Fans\Axial\AX100.rfa. Any exception while building the path is
                    // logged and the method returns null.
                    return new FileInfo(Path.Combine(selectionProgramContext.DrawingDirectory.FullName, Drawing?.Path ?? "", $"{Drawing?.FamilyName}.rfa"));
                }
                catch (Exception ex) {
                    logger.Warning(ex, "Error resolving Family file - Family: {FamilyName}, Path: {Path}", Drawing?.FamilyName, Drawing?.Path);
                }
            }

            return null;
        }

        /// <summary>
        /// A null Drawing gives false through the "?? true" before the negation.
        /// </summary>
        public bool HasFamily => !(Drawing?.FamilyName.IsNullOrWhiteSpace() ?? true);

        public bool HasType => !(Drawing?.TypeName.IsNullOrWhiteSpace() ?? true);

        private void InitCancellationTokenSource() {

            // The previous run's source is disposed before it is replaced, and the cancel command
            // is re-evaluated against the new, uncancelled token.
            cancellationTokenSource?.Dispose();
            cancellationTokenSource = new CancellationTokenSource();

            OnCanExecuteCancelCommandChanged();
        }

        public bool IsLoadingType {
            get => isLoadingType;
            private set {
                if (value != isLoadingType) {
                    isLoadingType = value;

                    OnPropertyChanged();
                    OnCanExecuteCancelCommandChanged();
                }
            }
        }

        /// <summary>
        /// Runs as async void from the command and is not awaited, so its own catch blocks handle
        /// the load's failures. The token source is created before IsLoadingType is set, so the
        /// cancel command already sees a live token when the flag changes.
        /// </summary>
        internal async void LoadType() {

            this.InitCancellationTokenSource();

            IsLoadingType = true;

            // Used for logging and failure reports: the status type name comes first, then a
            // non-blank designation, then the drawing's type name.
            string? fanTypeName = Status?.TypeName ?? Fan.Designation.AsNullIfEmptyOrWhiteSpace() ?? Drawing?.TypeName;

            logger.Information("Loading Fan - Type: {FanTypeName}, Designation: {FanDesignation}", fanTypeName, Designation);

            try {

                // Throwing inside the try routes a missing drawing directory through the general
                // catch, so the context is told of the failure.
                var file = GetFamilyFile() ?? throw new InvalidOperationException("Cannot load Fan Type when Family is not specified");

                // The work item is given the drawing's type name, not fanTypeName.
                var principalWorkItem = this.loadTypeIdleWorkItemFactory.CreateWorkItem(Fan, file, Drawing!.TypeName);

                // Cancelling the token ends the wait with OperationCanceledException, which is
                // handled apart from real failures.
                await worker.ProcessWorkItemAsync(principalWorkItem, cancellationTokenSource!.Token);

                // Reached only when the worker finished without throwing.
                Status!.SetIsLoaded(true);
            }
            catch (OperationCanceledException) {
                // A cancelled load is only logged; the context is not told of it.
                logger.Information("Loading Fan was canceled - Type: {FanTypeName}, Designation: {FanDesignation}", fanTypeName, Designation);
            }
            catch (Exception ex) {

                // ~ Unwrap Revit / Hairy mess...

                var innerException = ex.Trim();
                // A failed idle work item is replaced by its inner exception, falling back to the
                // wrapper itself when it has none.
                if (innerException is RevitIdleWorkItemFailedException failed) {
                    innerException = failed.InnerException?.Trim() ?? failed;
                }

                logger.Error(innerException, "Loading Fan failed - Type: {FanTypeName}, Designation: {FanDesignation}", fanTypeName, Designation);

                // The context gets the drawing's type name when there is one, otherwise
                // fanTypeName.
                context.OnLoadTypeFailed(Drawing?.TypeName ?? fanTypeName, Fan.Designation, innerException);
            }
            finally {
                // Runs after success, cancellation and failure alike, which also disables the
                // cancel command again.
                IsLoadingType = false;
            }
        }

        public ICommand LoadTypeCommand { get; }

        public string Location => Fan.Location;

        private void OnCanExecuteCancelCommandChanged() {
            CancelCommand.RaiseCanExecuteChanged();
        }

        private void OnCanExecuteLoadTypeCommandChanged() {
            LoadTypeCommand.RaiseCanExecuteChanged();
        }

        private void OnContextPropertyChanged(object? sender, PropertyChangedEventArgs e) {
            // Only CanLoadFanType changes re-evaluate the load command; other context properties
            // are ignored.
            e.For(nameof(IFanViewModelContext.CanLoadFanType), OnCanExecuteLoadTypeCommandChanged);
        }

        private void OpenFolder() {
            // Does nothing when the path can't be resolved or the file doesn't exist.
            if (this.GetFamilyFile() is not { Exists: true } file) {
                return;
            }

            // Explorer's /select switch opens the containing folder with the file highlighted; the
            // quotes keep paths with spaces intact.
            var info = new ProcessStartInfo("Explorer.exe", $"/select,\"{file.FullName}\"");

            // The returned process handle is released at once; Explorer is not waited for.
            using (Process.Start(info)) {
            }
        }

        public ICommand OpenFolderCommand { get; }

        /// <summary>
        /// Only values measured at 3 m are shown; a value at another distance gives null and logs
        /// an error.
        /// </summary>
        public double? OutletdB => TryParseLoudness(Fan.OutletdB, requiredDistance: 3, requiredDistanceUnit: "m", out var value) ? value : default(double?);

        public double? Power => TryParseDouble(Fan.MotorPower, out var value) ? value : default(double?);

        public double? Pressure => TryParseDouble(Fan.ActualStaticPressure, out var value) ? value : default(double?);

        public int? Quantity => TryParseInt(Fan.Quantity, out var value) ? value : default(int?);

        /// <summary>
        /// Same test as FamilyFileExists, so the button appears only when the family file exists on
        /// disk.
        /// </summary>
        public bool ShowOpenFolderCommand => this.GetFamilyFile()?.Exists ?? false;

        public int? Speed => TryParseInt(Fan.Speed, out var value) ? value : default(int?);
        public TypeStatusViewModel? Status { get; }

        ITypeStatusViewModel? IFanViewModel.Status => this.Status;

        private static bool TryParseDouble(string? text, out double value) => double.TryParse(text, out value);

        private static bool TryParseInt(string? text, out int value) => int.TryParse(text, out value);

        /// <summary>
        /// Returns true only when the text parses and both distance and unit match, the unit
        /// compared case-insensitively. Example: a value parsed as 3 M passes, one at 1 m logs a
        /// mismatch and returns false. Blank text returns false without logging.
        /// </summary>
        private bool TryParseLoudness(string? text, int requiredDistance, string requiredDistanceUnit, out double dB) {
            if (!string.IsNullOrWhiteSpace(text)) {
                if (loudnessParser.TryParse(text, out var value)) {
                    if (value.Distance != requiredDistance || !string.Equals(value.DistanceUnit, requiredDistanceUnit, StringComparison.InvariantCultureIgnoreCase)) {

                        logger.Error(
                            "Loudness value distance mismatch - Value: {Value}, Required Distance: {RequiredDistance}, Actual Distance: {ActualDistance}",
                            text, $"{requiredDistance}{requiredDistanceUnit}", $"{value.Distance}{value.DistanceUnit}"
                        );
                    }
                    else {
                        dB = value.dB;

                        return true;
                    }
                }
                else {
                    logger.Error("Failed to parse Loudness - Value: {Value}, Required Distance: {RequiredDistance}", text, $"{requiredDistance}{requiredDistanceUnit}");
                }
            }

            dB = 0.0;
            return false;
        }

        public double? Volume => TryParseDouble(Fan.ActualAirVolume, out var value) ? value : default(double?);
    }
}
