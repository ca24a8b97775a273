/*
 * Drives the window that opens a schedule file, turns it into fan view models and keeps their
 * Revit type statuses current. Open, Reload and the first render call LoadSchedule, and Refresh
 * re-checks the statuses of the schedule already loaded. Both replace the shared cancellation
 * token source, put State into a busy value, run their work through the idle worker and then
 * settle State again. Every State change re-raises CanExecuteChanged for the commands and
 * CanLoadFanType, and each fan's IsLoadingType changes do the same through handlers hooked at load
 * time. Closing while busy is deferred: OnClosing cancels the work, and whichever path ends it
 * calls Close again.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using Mivatra.Collections.Generic;
using Mivatra.ComponentModel;
using Mivatra.Composition;
using Mivatra.Data;
using Mivatra.Logging.Serilog;
using Mivatra.Revit.Services;
using Mivatra.Web.Configuration;
using Mivatra.Windows;
using Mivatra.Windows.Input;
using Mivatra.Windows.Services.Dialogs;
using Mivatra.Windows.ViewModels;
using Mivatra.Windows.ViewModels.IO;
using Serilog;

namespace Mivatra.Revit.UI.Windows;

/// <summary>
/// Passes itself as the context argument when building the schedule view model, so the schedule
/// gets it through the context interfaces implemented here.
/// </summary>
public class LoadFansWindowViewModel : WindowViewModel, ILoadFansWindowViewModel, IFanScheduleViewModelContext, IFanViewModelContext, IDisposable
{
    private readonly ILoadFansWindow window;
    private readonly IMivatraScheduleWindowContext context;
    private readonly IMivatraWebConfiguration configuration;
    private readonly IErrorDialogService errorDialogService;
    private readonly IOpenMivatraScheduleFileDialogService openFileDialogService;
    private readonly IMivatraScheduleReader mivatraScheduleReader;
    private readonly IFanScheduleViewModelFactory scheduleViewModelFactory;
    private readonly IRevitIdleWorker worker;
    private readonly IUpdateTypeStatusesIdleWorkItemFactory updateTypeStatusesWorkItemFactory;
    private readonly IFactory<IUpdateWindow> updateWindowFactory;
    private readonly IFactory<IAboutWindow> aboutWindowFactory;
    private readonly ILogger logger;

    /// <summary>
    /// Replaced by InitCancellationTokenSource for each load or refresh, and null until the first
    /// one; the previous instance is disposed on replacement and by Dispose.
    /// </summary>
    private CancellationTokenSource? cancellationTokenSource;
    private IFileViewModel? file;
    /// <summary>
    /// Set by OnClosing and never reset, so every busy path that finishes afterwards closes the
    /// window itself.
    /// </summary>
    private bool isClosing;
    private FanScheduleViewModel? schedule;
    /// <summary>
    /// OnContentRendered starts an automatic load only while this is still Default.
    /// </summary>
    private LoadFansWindowState state;

    public LoadFansWindowViewModel(
        ILoadFansWindow window,
        IMivatraScheduleWindowContext context,
        IMivatraWebConfiguration configuration,
        IErrorDialogService errorDialogService,
        IOpenMivatraScheduleFileDialogService openFileDialogService,
        IMivatraScheduleReader mivatraScheduleReader,
        IFanScheduleViewModelFactory scheduleViewModelFactory,
        IRevitIdleWorker worker,
        IUpdateTypeStatusesIdleWorkItemFactory updateTypeStatusesWorkItemFactory,
        IFactory<IUpdateWindow> updateWindowFactory,
        IFactory<IAboutWindow> aboutWindowFactory,
        ILogger logger) : base(logger?.ForContextEx<LoadFansWindowViewModel>())
    {
        this.window = window ?? throw new ArgumentNullException(nameof(window));
        this.context = context ?? throw new ArgumentNullException(nameof(context));
        this.configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
        this.errorDialogService = errorDialogService ?? throw new ArgumentNullException(nameof(errorDialogService));
        this.openFileDialogService = openFileDialogService ?? throw new ArgumentNullException(nameof(openFileDialogService));
        this.mivatraScheduleReader = mivatraScheduleReader ?? throw new ArgumentNullException(nameof(mivatraScheduleReader));
        this.scheduleViewModelFactory = scheduleViewModelFactory ?? throw new ArgumentNullException(nameof(scheduleViewModelFactory));
        this.worker = worker ?? throw new ArgumentNullException(nameof(worker));
        this.updateTypeStatusesWorkItemFactory =
            updateTypeStatusesWorkItemFactory ?? throw new ArgumentNullException(nameof(updateTypeStatusesWorkItemFactory));
        this.updateWindowFactory = updateWindowFactory ?? throw new ArgumentNullException(nameof(updateWindowFactory));
        this.aboutWindowFactory = aboutWindowFactory ?? throw new ArgumentNullException(nameof(aboutWindowFactory));
        // The base class and this field both get a logger passed through ForContextEx with this
        // type.
        this.logger = logger?.ForContextEx<LoadFansWindowViewModel>() ?? throw new ArgumentNullException(nameof(logger));

        // Only the first five commands have CanExecute predicates, and they are re-queried only
        // through the OnCanExecute...Changed helpers. Feedback, CheckForUpdates and About have no
        // predicate.
        this.OpenFileCommand = new RelayCommand(this.OpenFile, this.CanExecuteOpenFileCommand);
        this.RefreshCommand = new RelayCommand(this.Refresh, this.CanExecuteRefreshCommand);
        this.ReloadCommand = new RelayCommand(this.Reload, this.CanExecuteReloadCommand);
        this.CancelCommand = new RelayCommand(this.Cancel, this.CanExecuteCancelCommand);
        this.LoadAllCommand = new RelayCommand(this.LoadAll, this.CanExecuteLoadAllCommand);
        this.FeedbackCommand = new RelayCommand(this.Feedback);
        this.CheckForUpdatesCommand = new RelayCommand(this.CheckForUpdates);
        this.AboutCommand = new RelayCommand(this.About);
    }

    public void Dispose()
    {
        this.cancellationTokenSource?.Dispose();
    }

    private void About()
    {
        // Shown modally with this window's handle as owner, centred on it and kept out of the
        // taskbar; CheckForUpdates does the same with the update window.
        var aboutWindow = this.aboutWindowFactory.Create();
        aboutWindow.ShowInTaskbar = false;
        aboutWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        aboutWindow.ShowDialog(this.window.GetHandle());
    }

    /// <inheritdoc />
    public ICommand AboutCommand { get; }

    /// <inheritdoc />
    public ICommand LoadAllCommand { get; }
    /// <summary>
    /// Loads every fan whose family file exists; fans without one, and fans still loading their
    /// type, are skipped silently.
    /// </summary>
    private async void LoadAll()
    {
        this.Schedule?.Fans.Where(e => e.FamilyFileExists && !e.IsLoadingType).ForEach(x => x.LoadType());
    }
    private bool CanExecuteLoadAllCommand()
    {
        // Re-evaluated only when State changes, which happens after LoadSchedule has assigned the
        // new Schedule, so the fan count is current by then.
        return this.Schedule is not null && this.schedule.Fans.Count > 0;
    }

    private void Cancel()
    {
        // During a load or refresh, Cancel stops the window-level work; otherwise it cancels the
        // fan that is currently loading its type.
        if (this.State.In(LoadFansWindowState.Loading, LoadFansWindowState.Refreshing))
        {
            this.logger.Information("Cancelling");

            // Not null here: a load or refresh sets its state only after
            // InitCancellationTokenSource has run.
            this.cancellationTokenSource!.Cancel();

            this.OnCanExecuteCancelCommandChanged();
        }
        else
        {
            // Cancels at most one fan, the first with IsLoadingType; if several fans are loading,
            // the others keep running.
            this.Schedule?.Fans.FirstOrDefault(x => x.IsLoadingType)?.CancelCommand.Execute();
        }
    }

    /// <inheritdoc />
    public ICommand CancelCommand { get; }

    private bool CanExecuteCancelCommand()
    {
        if (this.State.In(LoadFansWindowState.Loading, LoadFansWindowState.Refreshing))
        {
            // True until Cancel has been requested, so a second press is disabled; the token
            // source is non-null in these states for the same reason as in Cancel.
            return this.cancellationTokenSource?.IsCancellationRequested != true;
        }

        // Outside the busy states this mirrors the first loading fan's own CancelCommand, and is
        // false when no fan is loading or Schedule is null.
        return this.Schedule?.Fans.FirstOrDefault(x => x.IsLoadingType)?.CancelCommand.CanExecute() == true;
    }

    private bool CanExecuteOpenFileCommand()
    {
        // Open is enabled only in the three settled states Loaded, LoadingCanceled and
        // LoadingFailed, and never while any fan is loading its type.
        return this.State.In(LoadFansWindowState.Loaded, LoadFansWindowState.LoadingCanceled, LoadFansWindowState.LoadingFailed)
               && this.IsLoadingFanType == false;
    }

    private bool CanExecuteRefreshCommand()
    {
        // Refresh dereferences Schedule, so it is allowed only in Loaded, which LoadSchedule sets
        // only after the new Schedule has been assigned.
        return this.State == LoadFansWindowState.Loaded
               && this.IsLoadingFanType == false;
    }

    private bool CanExecuteReloadCommand()
    {
        // Reload reads File.FullName, so File must be set; LoadSchedule sets it first, so it is
        // non-null after any load attempt.
        return this.File != null
               && this.State.In(LoadFansWindowState.Loaded, LoadFansWindowState.LoadingCanceled, LoadFansWindowState.LoadingFailed)
               && this.IsLoadingFanType == false;
    }

    /// <summary>
    /// Gets whether fan type can be loaded.
    /// </summary>
    /// <returns><c>true</c> if fan type can be loaded; otherwise, <c>false</c>.</returns>
    public bool CanLoadFanType
    {
        get
        {
            // Same condition as Refresh; OnCanLoadFanTypeChanged raises its notification on every
            // State and IsLoadingType change.
            return this.State == LoadFansWindowState.Loaded
                   && this.IsLoadingFanType == false;
        }
    }
    private void CheckForUpdates()
    {
        var updateWindow = this.updateWindowFactory.Create();
        updateWindow.ShowInTaskbar = false;
        updateWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        updateWindow.ShowDialog(this.window.GetHandle());
    }

    public ICommand CheckForUpdatesCommand { get; }
    private void Feedback()
    {
        // Passes the string form of the configured feedback URI to Process.Start and disposes the
        // returned Process at once; the using statement also accepts a null result.
        using var _ = Process.Start(this.configuration.GetFeedbackUri().ToString());
    }

    public ICommand FeedbackCommand { get; }
    public IFileViewModel? File
    {
        get => this.file;
        private set
        {
            // Besides notifying, the setter updates Reload's enablement and writes FullName into
            // the shared context, from which OpenFile seeds its dialog and OnContentRendered reads
            // the name.
            if (value != this.file)
            {
                this.file = value;
                this.OnPropertyChanged(nameof(this.File));

                this.OnCanExecuteReloadCommandChanged();

                this.context.FileName = this.File!.FullName;
            }
        }
    }
    private void InitCancellationTokenSource()
    {
        // The old source belonged to a run that has already ended, because Open, Reload and
        // Refresh are disabled while one is busy.
        this.cancellationTokenSource?.Dispose();
        this.cancellationTokenSource = new CancellationTokenSource();

        // Cancel's enablement reads IsCancellationRequested from this field, so it is re-queried
        // once the fresh source is in place.
        this.OnCanExecuteCancelCommandChanged();
    }

    /// <summary>
    /// Gets or sets whether the window is closing.
    /// </summary>
    public bool IsClosing
    {
        get => this.isClosing;

        private set
        {
            if (value != this.isClosing)
            {
                this.isClosing = value;
                this.OnPropertyChanged(nameof(this.IsClosing));
            }
        }
    }

    /// <summary>
    /// Gets whether any schedule fans are loading.
    /// </summary>
    public bool IsLoadingFanType => this.Schedule?.Fans.Any(x => x.IsLoadingType) == true;

    /// <summary>
    /// Being async void, this returns to OpenFile, Reload or OnContentRendered at its first await,
    /// and it must catch everything itself. File is set before anything can fail, so Reload and the
    /// context refer to this file even after a failed load.
    /// </summary>
    private async void LoadSchedule(string fileName)
    {
        this.File = new FileViewModel(new FileInfo(fileName));

        this.logger.Information("Loading File - File Name: {FileName}", fileName);

        this.InitCancellationTokenSource();
        
        this.State = LoadFansWindowState.Loading;

        try
        {
            var stopwatch = Stopwatch.StartNew();

            try
            {
                // Handlers are removed before Dispose so the discarded fans can no longer call
                // into this view model. Schedule is cleared so the old fans are gone while the new
                // file is read.
                if (this.Schedule is not null)
                {
                    foreach (var fan in this.Schedule.Fans)
                    {
                        fan.CancelCommand.CanExecuteChanged -= this.OnFanCanExecuteCancelCommandChanged;
                        fan.PropertyChanged -= this.OnFanPropertyChanged;
                    }

                    this.Schedule.Dispose();
                    this.Schedule = null;
                }

                // The file is parsed on a thread-pool thread by LoadScheduleAsync; this view model
                // is then passed as the context of the new schedule view model.
                this.Schedule = this.scheduleViewModelFactory
                    .CreateViewModel(
                        schedule: await this.LoadScheduleAsync(fileName, this.cancellationTokenSource!.Token),
                        context: this);
                
                // Every new fan is hooked, so its cancel enablement and its IsLoadingType changes
                // refresh this window's commands.
                this.Schedule!.Fans.ForEach(
                    x =>
                    {
                        x.CancelCommand.CanExecuteChanged += this.OnFanCanExecuteCancelCommandChanged;
                        x.PropertyChanged += this.OnFanPropertyChanged;
                    });

                // Leaves out null statuses and those with no FamilyName or a blank TypeName; for
                // example, three fans with one blank TypeName give a work item of two statuses.
                var workItem = this.updateTypeStatusesWorkItemFactory
                    .CreateWorkItem(
                        this.Schedule!.Fans
                            .Select(x => x.Status)
                            .Where(x => x?.FamilyName is not null
                                        && !string.IsNullOrWhiteSpace(x.TypeName))
                            .ToList());

                // The worker gets the same token, so Cancel interrupts this step as well as the
                // parse.
                await this.worker.ProcessWorkItemAsync(workItem, this.cancellationTokenSource.Token);
            }
            finally
            {
                // The stopwatch stops even when the work throws, but its time is logged and used
                // only on success.
                stopwatch.Stop();
            }

            this.logger.Information(
                "File Loaded - File Name: {FileName}, Duration: {LoadDuration}",
                fileName,
                stopwatch.Elapsed);

            // Keeps the Loading state for at least one second: 300 ms of work adds a 700 ms delay,
            // and 1.2 s adds none. The delay uses the token, so cancelling during it ends in
            // LoadingCanceled.
            var minimumWorkingTime = TimeSpan.FromMilliseconds(1000);
            var elapsed = stopwatch.Elapsed;

            if (elapsed < minimumWorkingTime)
            {
                await Task.Delay(minimumWorkingTime.Subtract(elapsed), this.cancellationTokenSource.Token);
            }

            // State leaves Loading before Close is called, so the OnClosing that Close triggers
            // sees no busy state and does not cancel the close again.
            this.State = LoadFansWindowState.Loaded;

            if (this.IsClosing)
            {
                this.window.Close();
            }
        }
        catch (Exception ex)
        {
            // Cancellation is recognised on the result of Trim rather than on ex itself, and that
            // result is what gets logged and shown.
            Exception e = ex.Trim();

            if (e is OperationCanceledException)
            {
                this.logger.Information("File Loading was canceled - File Name: {FileName}", fileName);

                // The window stays open in LoadingCanceled, where Open and Reload are enabled;
                // it closes only when the cancel came from closing it.
                this.State = LoadFansWindowState.LoadingCanceled;

                if (this.IsClosing)
                {
                    this.window.Close();
                }
            }
            else
            {
                // The old schedule was already disposed, so after a failure Schedule is null if
                // parsing failed, or holds the new schedule if the worker step failed.
                this.logger.Error(e, "File Loading failed - File Name: {FileName}", fileName);

                this.errorDialogService
                    .ShowErrorDialog(
                        ownerWindowHandle: this.window.GetHandle(),
                        summary: "Error loading schedule",
                        message: "An error occurred while attempting to load the schedule",
                        exception: e);

                this.State = LoadFansWindowState.LoadingFailed;

                if (this.IsClosing)
                {
                    this.window.Close();
                }
            }
        }
    }
    /// <summary>
    /// Reads the whole file into an XDocument and hands it to the reader; file, XML and reader
    /// errors travel back through the awaited task to the catch in LoadSchedule.
    /// </summary>
    private IMivatraSchedule LoadSchedule(string fileName, CancellationToken cancellationToken)
    {
        var doc = XDocument.Load(fileName);

        return this.mivatraScheduleReader.Read(doc);
    }
    private Task<IMivatraSchedule> LoadScheduleAsync(string fileName, CancellationToken cancellationToken)
    {
        // If the token is already cancelled before the task starts, Task.Run does not run the
        // delegate and the await throws OperationCanceledException.
        return Task.Run(() => this.LoadSchedule(fileName, cancellationToken), cancellationToken);
    }

    /// <summary>
    /// These helpers only re-raise notifications; each caller decides when a command's enablement
    /// may have changed.
    /// </summary>
    private void OnCanExecuteLoadAllCommandChanged()
    {
        this.LoadAllCommand.RaiseCanExecuteChanged();
    }

    private void OnCanExecuteCancelCommandChanged()
    {
        this.CancelCommand.RaiseCanExecuteChanged();
    }

    private void OnCanExecuteOpenFileCommandChanged()
    {
        this.OpenFileCommand.RaiseCanExecuteChanged();
    }

    private void OnCanExecuteRefreshCommandChanged()
    {
        this.RefreshCommand.RaiseCanExecuteChanged();
    }

    private void OnCanExecuteReloadCommandChanged()
    {
        this.ReloadCommand.RaiseCanExecuteChanged();
    }

    private void OnCanLoadFanTypeChanged()
    {
        this.OnPropertyChanged(nameof(this.CanLoadFanType));
    }

    public override void OnClosing(CancelEventArgs args)
    {
        // The base class runs first, then IsClosing is set so that whichever path ends the current
        // work closes the window. When only fans are loading, Cancel stops the first of them, and
        // OnIsLoadingTypeChanged closes the window once none are loading.
        base.OnClosing(args);

        this.IsClosing = true;

        if (this.State.In(LoadFansWindowState.Loading, LoadFansWindowState.Refreshing)
            || this.IsLoadingFanType)
        {
            this.Cancel();
            args.Cancel = true;
            this.OnClosingCanceled();
        }
    }
    public override void OnContentRendered()
    {
        base.OnContentRendered();

        // Loads automatically only on the first render, and only when the shared context already
        // holds a file name, for example one set through File by an earlier view model from the
        // same factory.
        if (this.State == LoadFansWindowState.Default && !string.IsNullOrWhiteSpace(this.context.FileName))
        {
            this.LoadSchedule(this.context.FileName);
        }
    }
    private void OnFanCanExecuteCancelCommandChanged(object? sender, EventArgs e)
    {
        this.OnCanExecuteCancelCommandChanged();
    }

    private void OnFanPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Changes to other fan properties are ignored; only IsLoadingType is passed on.
        e.For(nameof(FanViewModel.IsLoadingType), this.OnIsLoadingTypeChanged);
    }
    private void OnIsLoadingTypeChanged()
    {
        // Every member that depends on IsLoadingFanType is re-raised here, because nothing else
        // notices when a fan starts or stops loading.
        this.OnPropertyChanged(nameof(this.IsLoadingFanType));

        this.OnCanExecuteOpenFileCommandChanged();
        this.OnCanExecuteRefreshCommandChanged();
        this.OnCanExecuteReloadCommandChanged();
        this.OnCanExecuteCancelCommandChanged();
        this.OnCanLoadFanTypeChanged();

        // Earlier fans finishing leave the window open, because IsLoadingFanType is still true;
        // the last one to finish closes it.
        if (this.IsLoadingFanType == false && this.IsClosing)
        {
            this.window.Close();
        }
    }


    /// <summary>
    /// With typeName T and designation D the message ends with fan Type "T" ("D"); a blank
    /// designation leaves off the part in parentheses.
    /// </summary>
    public void OnLoadTypeFailed(string typeName, string designation, Exception ex)
    {
        this.errorDialogService.ShowErrorDialog(
            ownerWindowHandle: this.window.GetHandle(),
            summary: "Error loading Type",
            message: $"An error occurred while attempting to load fan Type \"{typeName}\""
                .AppendIf(!string.IsNullOrWhiteSpace(designation), $" (\"{designation}\")"),
            exception: ex);
    }

    private void OpenFile()
    {
        var fileName = this.context.FileName;
        // The dialog starts from the context's current file name and may replace it through ref;
        // only an OK result loads the chosen path.
        var result = this.openFileDialogService.Show(this.window.GetHandle(), ref fileName);

        if (result == CommonDialogResult.OK)
        {
            this.LoadSchedule(fileName!);
        }
    }

    public ICommand OpenFileCommand { get; }

    private async void Refresh()
    {
        this.logger.Information("Refreshing Type Statuses and Counts");

        this.InitCancellationTokenSource();

        this.State = LoadFansWindowState.Refreshing;

        try
        {
            var stopwatch = Stopwatch.StartNew();

            try
            {
                // Schedule is non-null because Refresh runs only in Loaded. The filter matches the
                // one LoadSchedule uses for its first work item.
                var typeStatuses = this.Schedule!.Fans
                    .Select(x => x.Status)
                    .Where(x => x?.FamilyName is not null
                                && !string.IsNullOrWhiteSpace(x.TypeName))
                    .ToList();

                // Placed-instance counts on the selected statuses are marked invalid before the
                // same list becomes the work item.
                typeStatuses.ForEach(x => x.InvalidatePlacedInstanceCount());

                IUpdateTypeStatusesIdleWorkItem workItem = this.updateTypeStatusesWorkItemFactory.CreateWorkItem(
                    typeStatuses);

                await this.worker.ProcessWorkItemAsync(workItem, this.cancellationTokenSource!.Token);
            }
            finally
            {
                stopwatch.Stop();
            }

            this.logger.Information("Type Statuses and Counts refreshed, Duration: {RefreshDuration}", stopwatch.Elapsed);

            var minimumWorkingTime = TimeSpan.FromMilliseconds(1000);
            var elapsed = stopwatch.Elapsed;

            if (elapsed < minimumWorkingTime)
            {
                await Task.Delay(minimumWorkingTime.Subtract(elapsed), this.cancellationTokenSource.Token);
            }
        }
        catch (Exception ex)
        {
            Exception e = ex.Trim();

            // Unlike a load, a cancelled or failed refresh still ends in Loaded through the
            // finally block, because the schedule itself is unchanged.
            if (e is OperationCanceledException)
            {
                this.logger.Information("Refresh Type Statuses and Counts was cancelled");
            }
            else
            {
                this.logger.Error(e, "Refresh Type Statuses and Counts failed");

                this.errorDialogService
                    .ShowErrorDialog(
                        ownerWindowHandle: this.window.GetHandle(),
                        summary: "Error refreshing Type statuses and counts",
                        message: "An error occurred while attempting to refresh Type statuses and counts",
                        exception: e);
            }
        }
        finally
        {
            // Runs after success, cancellation and failure alike, then performs any close that was
            // deferred while refreshing.
            this.State = LoadFansWindowState.Loaded;

            if (this.IsClosing)
            {
                this.window.Close();
            }
        }
    }

    public ICommand RefreshCommand { get; }
    private void Reload()
    {
        // A full load of the same path, including disposal of the current schedule; File is
        // non-null because ReloadCommand requires it.
        this.LoadSchedule(this.File!.FullName);
    }

    public ICommand ReloadCommand { get; }
    public FanScheduleViewModel? Schedule
    {
        get => this.schedule;
        // Assigning here only notifies; LoadSchedule hooks and unhooks fan events around its own
        // assignments.
        set
        {
            if (value != this.schedule)
            {
                this.schedule = value;
                this.OnPropertyChanged(nameof(this.Schedule));
            }
        }
    }

    /// <summary>
    /// Exposes the same object through the interface's type; it is hidden from the debugger view.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    IFanScheduleViewModel? ILoadFansWindowViewModel.Schedule => this.Schedule;
    /// <inheritdoc />
    public LoadFansWindowState State
    {
        get => this.state;

        private set
        {
            // All command enablement and CanLoadFanType are re-raised from here, so a new command
            // that depends on State needs its helper called here too.
            if (value != this.state)
            {
                this.state = value;
                this.OnPropertyChanged(nameof(this.State));

                this.OnCanExecuteOpenFileCommandChanged();
                this.OnCanExecuteRefreshCommandChanged();
                this.OnCanExecuteReloadCommandChanged();
                this.OnCanExecuteCancelCommandChanged();
                this.OnCanExecuteLoadAllCommandChanged();
                this.OnCanLoadFanTypeChanged();
            }
        }
    }
}
