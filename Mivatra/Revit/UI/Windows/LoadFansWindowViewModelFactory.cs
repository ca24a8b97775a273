/*
 * Creates a LoadFansWindowViewModel for a given window from services it holds, so callers only
 * supply the window. Every view model it creates gets the same context, reader, worker and other
 * service instances, so state kept in the shared context, such as the file name, is seen by each
 * of them.
 */
using System;
using Mivatra.Composition;
using Mivatra.Data;
using Mivatra.Logging.Serilog;
using Mivatra.Revit.Services;
using Mivatra.Web.Configuration;
using Mivatra.Windows;
using Mivatra.Windows.Services.Dialogs;
using Serilog;

namespace Mivatra.Revit.UI.Windows;

public class LoadFansWindowViewModelFactory : ILoadFansWindowViewModelFactory
{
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
    /// Each service is checked for null once here, so CreateViewModel does not fail on a missing
    /// service; the window argument is checked by the view model's constructor instead.
    /// </summary>
    public LoadFansWindowViewModelFactory(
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
        ILogger logger)
    {
        this.context = context ?? throw new ArgumentNullException(nameof(context));
        this.configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
        this.errorDialogService = errorDialogService ?? throw new ArgumentNullException(nameof(errorDialogService));
        this.openFileDialogService = openFileDialogService ?? throw new ArgumentNullException(nameof(openFileDialogService));
        this.mivatraScheduleReader = mivatraScheduleReader ?? throw new ArgumentNullException(nameof(mivatraScheduleReader));
        this.scheduleViewModelFactory = scheduleViewModelFactory ?? throw new ArgumentNullException(nameof(scheduleViewModelFactory));
        this.worker = worker ?? throw new ArgumentNullException(nameof(worker));
        this.updateTypeStatusesWorkItemFactory = updateTypeStatusesWorkItemFactory ??
            throw new ArgumentNullException(nameof(updateTypeStatusesWorkItemFactory));
        this.updateWindowFactory = updateWindowFactory ?? throw new ArgumentNullException(nameof(updateWindowFactory));
        this.aboutWindowFactory = aboutWindowFactory ?? throw new ArgumentNullException(nameof(aboutWindowFactory));
        // The view model calls ForContextEx again with its own type on the logger it receives from
        // this factory.
        this.logger = logger?.ForContextEx<LoadFansWindowViewModelFactory>() ?? throw new ArgumentNullException(nameof(logger));
    }

    /// <summary>
    /// Returns a new view model on every call and caches nothing; the caller owns the result,
    /// including its Dispose, which releases its cancellation token source.
    /// </summary>
    public LoadFansWindowViewModel CreateViewModel(ILoadFansWindow window)
    {
        return new LoadFansWindowViewModel(
            window: window,
            context: this.context,
            configuration: this.configuration,
            errorDialogService: this.errorDialogService,
            openFileDialogService: this.openFileDialogService,
            mivatraScheduleReader: this.mivatraScheduleReader,
            scheduleViewModelFactory: this.scheduleViewModelFactory,
            worker: this.worker,
            updateTypeStatusesWorkItemFactory: this.updateTypeStatusesWorkItemFactory,
            updateWindowFactory: this.updateWindowFactory,
            aboutWindowFactory: this.aboutWindowFactory,
            logger: this.logger);
    }
}
