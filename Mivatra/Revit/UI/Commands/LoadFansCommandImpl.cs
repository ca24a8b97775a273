/*
 * Runs the Load Fans command. When the window is already open, a run only activates it. Otherwise
 * the schedule file name is made valid, asking the user through a dialog if needed, and the window
 * is then shown modally on a new STA thread that has its own Autofac lifetime scope and WPF
 * dispatcher. Revit's thread blocks until that window first renders or fails to show. The static
 * window field is shared by runs of the command, IsWindowOpen and Shutdown. An idle worker scope
 * is started on Revit's thread and disposed on the window thread when the window closes.
 */
namespace Mivatra.Revit.UI.Commands
{
    using System;
    using System.IO;
    using System.Threading;
    using Autodesk.Revit.DB;
    using Serilog;
    using Autodesk.Revit.UI;
    using UI;
    using Autofac;
    using Mivatra.Logging.Serilog;
    using Mivatra.Windows;
    using System.Windows;
    using System.Windows.Threading;
    using UI.Windows;
    using Mivatra.Windows.Services.Dialogs;
    using IWin32Window = System.Windows.Forms.IWin32Window;

    internal class LoadFansCommandImpl : IExternalCommandImpl
    {
        /// <summary>
        /// Static, so it is the single open Load Fans window across every run of the command. It is
        /// null when none is open.
        /// </summary>
        private static Window window;

        private readonly IMivatraScheduleWindowContext scheduleWindowContext;
        private readonly IOpenMivatraScheduleFileDialogService openDialogService;
        private readonly ILogger logger;

        public LoadFansCommandImpl(
            IMivatraScheduleWindowContext scheduleWindowContext,
            IOpenMivatraScheduleFileDialogService openDialogService,
            ILogger logger)
        {
            this.scheduleWindowContext = scheduleWindowContext ?? throw new ArgumentNullException(nameof(scheduleWindowContext));
            this.openDialogService = openDialogService ?? throw new ArgumentNullException(nameof(openDialogService));
            this.logger = logger?.ForContextEx<LoadFansCommandImpl>() ?? throw new ArgumentNullException(nameof(logger));
        }

        public Autodesk.Revit.UI.Result Execute(Autodesk.Revit.UI.ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            // A second run only brings the open window forward. Invoke is needed because the
            // window belongs to another thread, which may clear the field meanwhile.
            Window openWindow = window;
            if (openWindow != null)
            {
                _ = openWindow.Dispatcher.Invoke(() => openWindow.Activate());

                return Autodesk.Revit.UI.Result.Succeeded;
            }

            // A blank name or a file missing from disk opens the dialog, prefilled with the
            // current name. Cancelling returns Cancelled and leaves the context unchanged.
            if (scheduleWindowContext.FileName.IsNullOrWhiteSpace() || !File.Exists(scheduleWindowContext.FileName))
            {
                string fileName = scheduleWindowContext.FileName;
                if (openDialogService.Show(App.Current.GetMainWindowHandle(), ref fileName) != CommonDialogResult.OK)
                {
                    return Autodesk.Revit.UI.Result.Cancelled;
                }

                scheduleWindowContext.FileName = fileName;
            }

            using (var windowShownEvent = new ManualResetEventSlim(false))
            {
                // The new thread takes ownership of this scope and disposes it when the window
                // closes or fails.
                IDisposable idleWorkerScope = App.Current.BeginIdleWorkerScope();
                InvokeAsync(c => ShowLoadFansDialog(c, windowShownEvent, idleWorkerScope));
                // Blocks Revit's thread until the window has rendered, so the command returns with
                // the window visible.
                windowShownEvent.Wait();
            }

            return Autodesk.Revit.UI.Result.Succeeded;
        }

        /// <summary>
        /// Runs the action on a new thread whose lifetime scope and dispatcher exist only for that
        /// thread. Exceptions are logged there and never reach Revit.
        /// </summary>
        private void InvokeAsync(Action<IComponentContext> action)
        {
            var thread = new Thread(() =>
            {
                logger.Debug("Thread started");
                using (ILifetimeScope lifetimeScope = App.Current.BeginLifetimeScope())
                {
                    // Calling this on the new thread creates that thread's own dispatcher.
                    Dispatcher dispatcher = Dispatcher.CurrentDispatcher;
                    try
                    {
                        // Installing this context lets awaits in the window code resume on this
                        // thread.
                        SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext(dispatcher));
                        action(lifetimeScope);
                    }
                    catch (Exception e)
                    {
                        logger.Error(e, "Error while showing Load Fans window");
                    }
                    finally
                    {
                        // Ending the dispatcher lets the thread finish, which Shutdown's Join
                        // depends on.
                        if (!dispatcher.HasShutdownStarted)
                        {
                            logger.Debug("Cleaning up Dispatcher");
                            dispatcher.InvokeShutdown();
                        }
                    }
                }
            })
            { Name = "Mivatra UI" };

            // WPF windows need a single-threaded apartment, and it has to be set before Start.
            thread.SetApartmentState(ApartmentState.STA);

            logger.Debug("Starting Thread");
            thread.Start();
        }

        public static bool IsWindowOpen => window != null;

        /// <summary>
        /// Runs on the window thread. The window is resolved from that thread's lifetime scope, so
        /// what it depends on is disposed when the scope ends after the window closes.
        /// </summary>
        private void ShowLoadFansDialog(IComponentContext context, ManualResetEventSlim windowShownEvent, IDisposable idleWorkerScope)
        {
            try
            {
                window = context.Resolve<LoadFansWindow>();
                // The event is set on the first render, which releases Revit's thread while the
                // dialog keeps running.
                window.ContentRendered += (s, e) => windowShownEvent.Set();
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;

                logger.Information("Showing Load Fans dialog");
                window.ShowDialog();
                logger.Information("Load Fans dialog closed");
                // Layout changes are saved only after a normal close, not when showing the window
                // threw.
                context.Resolve<IWindowLayoutInfoManager>().SaveChanges();
            }
            finally
            {
                // These always run, even on error, so a later run can open a new window, and
                // Revit's thread is released when the window failed before rendering.
                idleWorkerScope.Dispose();
                window = null;
                if (!windowShownEvent.IsSet) windowShownEvent.Set();
            }
        }

        public static void Shutdown()
        {
            // The window is captured first because the window thread clears the field once it
            // closes. Join waits for that thread to end, so this must not be called from it.
            Window openWindow = window;
            if (openWindow != null)
            {
                Thread thread = openWindow.Dispatcher.Thread;
                openWindow.Dispatcher.Invoke(new Action(() => openWindow.Close()));
                thread.Join();
            }
        }
    }
}
