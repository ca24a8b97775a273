/*
 * Hosts the add-in inside Revit. The constructor builds an Autofac container, hooks assembly
 * resolution and resolves the logger, application context and idle worker. OnStartup then sets up
 * file logging, logs the build and adds the ribbon button, while OnShutdown closes the fan-loading
 * window and disposes the container. Commands run through Execute<TCommandImpl>, and idle-time
 * work runs through scopes from BeginIdleWorkerScope. The Idling handler keeps running pending
 * work items while any scope is open or work is pending, then unsubscribes itself.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Mivatra.Context;
using Mivatra.Logging.Serilog;
using Mivatra.Revit.Composition;
using Mivatra.Revit.Extensions;
using Mivatra.Revit.Logging;
using Mivatra.Revit.Services;
using Mivatra.Revit.UI.Commands;
using Mivatra.Windows.Services.Dialogs;
using Autofac;
using Serilog;
using Serilog.Events;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;

namespace Mivatra.Revit.UI
{
    /// <summary>
    /// Revit creates this class as the external application, and the constructor publishes the
    /// instance through Current for static access.
    /// </summary>
    [Regeneration(RegenerationOption.Manual)]
    public class App : IExternalApplication
    {
        /// <summary>
        /// Holds one token per open idle-worker scope, and OnApplicationIdling keeps processing
        /// while the set is non-empty. Every read and write takes a lock on idleWorkerScopeSyncObj.
        /// </summary>
        readonly HashSet<object> idleWorkerScopeTokens = new HashSet<object>();
        readonly object idleWorkerScopeSyncObj = new object();

        readonly IApplicationContext applicationContext;
        readonly IContainer container;
        readonly ILogger logger;
        /// <summary>
        /// Stays null until OnStartup stores it. BeginIdleWorkerScope, GetMainWindowHandle and the
        /// Idling handler all depend on it, so they need startup to have run.
        /// </summary>
        UIControlledApplication application;
        /// <summary>
        /// Resolved from the container on the first assembly-resolve request, then reused for later
        /// requests.
        /// </summary>
        IAssemblyResolver assemblyResolver;
        /// <summary>
        /// True while OnApplicationIdling is subscribed to application.Idling, which stops a second
        /// subscription when several scopes are opened.
        /// </summary>
        bool isHandlingIdle;
        IRevitIdleWorker worker;

        public static App Current { get; private set; }

        public App()
        {
            Current = this;
            var builder = new ContainerBuilder();
            // With per-lifetime-scope registration, each lifetime scope gets its own application
            // context built by CreateApplicationContext. The instance resolved below belongs to
            // the root container.
            builder.Register(CreateApplicationContext).AsImplementedInterfaces().InstancePerLifetimeScope();
            builder.AddMivatraRevitTools();

            container = builder.Build();
            // Installed only after the container is built, because ResolveAssembly needs the
            // container to obtain the resolver.
            AppDomain.CurrentDomain.InsertAssemblyResolveEventHandler(ResolveAssembly);

            logger = container.Resolve<ILogger>().ForContextEx<App>();
            applicationContext = container.Resolve<IApplicationContext>();
            worker = container.Resolve<IRevitIdleWorker>();
        }

        void AddIdleWorkerScopeToken(object token)
        {
            if (token is null) throw new ArgumentNullException(nameof(token));
            lock (idleWorkerScopeSyncObj) idleWorkerScopeTokens.Add(token);
        }

        //Exposes control of the workers lifetime.
        public IDisposable BeginIdleWorkerScope()
        {
            // A fresh object per call makes every token unique, so disposing one scope removes
            // only its own entry even when several scopes overlap.
            var token = new object();
            AddIdleWorkerScopeToken(token);
            // The returned IDisposable wraps removal of this token. Once the set empties and no
            // work is pending, the next Idling event unsubscribes the handler.
            var scope = new Scope(() => RemoveIdleWorkerScopeToken(token));

            // start listening to the Idling event
            if (!isHandlingIdle)
            {
                // Subscribes only on the first scope; later scopes reuse the existing
                // subscription.
                logger.Information("Adding Idling event handler");
                application.Idling += OnApplicationIdling;
                isHandlingIdle = true;
            }

            return scope;
        }

        /// <summary>
        /// Opens a child scope of the root container, and the caller owns it and must dispose it.
        /// </summary>
        public ILifetimeScope BeginLifetimeScope() => container.BeginLifetimeScope();

        /// <summary>
        /// When file logging is enabled, LogLevel is parsed case-insensitively, so "debug" becomes
        /// Debug. An unparseable value such as "Loud" logs a warning and falls back to Information,
        /// while a null or blank value falls back silently.
        /// </summary>
        void ConfigureFileLogging(IComponentContext context)
        {
            var loggingConfiguration = context.Resolve<Mivatra.Logging.Configuration.IFileLoggingConfiguration>();
            if (loggingConfiguration.Enabled)
            {
                if (!Enum.TryParse(loggingConfiguration.LogLevel, true, out LogEventLevel logEventLevel))
                {
                    if (!loggingConfiguration.LogLevel.IsNullOrWhiteSpace()) logger.Warning("Failed to parse configured log event level {Level}", loggingConfiguration.LogLevel);
                    logEventLevel = LogEventLevel.Information;
                }
                context.Resolve<ILogService>().EnableFileLogging("Mivatra-Revit-Tools", logEventLevel, loggingConfiguration.RetainedFileCount);
            }
        }

        /// <summary>
        /// Used as the Autofac registration delegate. It passes this assembly as the main assembly
        /// and the relative data path Mivatra\Revit, and sets the config file name and a private
        /// "AppData" folder.
        /// </summary>
        ApplicationContext CreateApplicationContext(IComponentContext context)
        {
            var factory = context.Resolve<IApplicationContextFactory>();
            return factory.CreateApplicationContext("Mivatra", "Add-In", Assembly.GetExecutingAssembly(), Path.Combine("Mivatra", "Revit"), o => o.WithConfigFileName("Mivatra.Revit.dll.config").WithPrivateAppDataPath("AppData"));
        }

        /// <summary>
        /// Each command run gets its own lifetime scope, so components registered per scope are
        /// fresh for that command and disposed when it ends. Failures while resolving the
        /// implementation also fall inside the try, are logged and shown in a dialog, and return
        /// Result.Failed.
        /// </summary>
        public Result Execute<TCommandImpl>(ExternalCommandData commandData, ref string message, ElementSet elements)
            where TCommandImpl : Commands.IExternalCommandImpl
        {
            using (var scope = container.BeginLifetimeScope())
            {
                try
                {
                    var commandImpl = scope.Resolve<TCommandImpl>();
                    logger.Information("Executing command - Type: {CommandType}", typeof(TCommandImpl).Name);
                    var result = commandImpl.Execute(commandData, ref message, elements);
                    logger.Information("Returning to Revit - Command Result: {CommandResult}", result);
                    return result;
                }
                catch (Exception e)
                {
                    logger.Error(e, "Error executing command");
                    scope.Resolve<IErrorDialogService>().ShowErrorDialog("The command encountered an error",
                        "An unexpected error has occurred and the command could not be completed.", e);
                    return Result.Failed;
                }
            }
        }

        int GetIdleWorkerScopeTokenCount()
        {
            // Counts the tokens under the same lock used for adding and removing them.
            lock (idleWorkerScopeSyncObj) return idleWorkerScopeTokens.Count;
        }

        /// <summary>
        /// Needs OnStartup to have stored application.
        /// </summary>
        public IntPtr GetMainWindowHandle() => application.MainWindowHandle;

        string GetRevitBuild()
        {
            using (var process = Process.GetCurrentProcess())
            {
                var fileVersionInfo = process.MainModule.FileVersionInfo;
                return $"{fileVersionInfo.FileMajorPart}.{fileVersionInfo.FileMinorPart}.{fileVersionInfo.FileBuildPart}.{fileVersionInfo.FilePrivatePart} / {fileVersionInfo.ProductVersion}";
            }
        }

        /// <summary>
        /// Takes the startup argument rather than the field, because it runs before OnStartup
        /// stores application.
        /// </summary>
        void LogStartup(UIControlledApplication application)
        {
            var revitBuild = GetRevitBuild();
            logger.Information("{ApplicationName:l} starting up - Version: {Version}, Revit Build: {RevitBuild}, Location: {AssemblyLocation}, Journal File: {JournalFile}",
                applicationContext.GetApplicationNameAndTypeName(),
                applicationContext.MainAssembly.GetName().Version, revitBuild, applicationContext.MainAssembly.Location,
                application.ControlledApplication.RecordingJournalFilename);
        }

        /// <summary>
        /// On each Idling event, if no scope tokens remain and the worker has nothing pending, the
        /// handler unsubscribes and clears isHandlingIdle. Otherwise it processes pending items
        /// with the sender cast to UIApplication, which is null for any other sender type. It then
        /// asks Revit to raise Idling again without delay.
        /// </summary>
        void OnApplicationIdling(object sender, Autodesk.Revit.UI.Events.IdlingEventArgs e)
        {
            if (GetIdleWorkerScopeTokenCount() == 0 && !worker.IsWorkItemPending)
            {
                logger.Information("Removing Idling event handler");
                application.Idling -= OnApplicationIdling;
                isHandlingIdle = false;
            }
            else
            {
                worker.ProcessPendingWorkItems(sender as UIApplication);
                e.SetRaiseWithoutDelay();
            }
        }

        /// <summary>
        /// Logging is configured first so that the startup messages reach the file log. On any
        /// exception it logs, shows an error dialog and still returns Result.Succeeded. The scope
        /// and everything it resolved are disposed when startup finishes.
        /// </summary>
        public Result OnStartup(UIControlledApplication application)
        {
            using (var scope = container.BeginLifetimeScope())
            {
                try
                {
                    ConfigureFileLogging(scope);
                    LogStartup(application);

                    this.application = application;

                    logger.Debug("Setting up Ribbon");

                    const string RibbonName = "Mivatra";
                    // CreateRibbonPanel with only a name places the panel on Revit's Add-Ins tab.
                    var mivatraTabPanel = application.CreateRibbonPanel(RibbonName);

                    mivatraTabPanel.Title = RibbonName;
                    // The button launches LoadFansCommand, with URL-based contextual help and 16
                    // and 32 pixel icons from embedded resources.
                    var loadFansPushButton = mivatraTabPanel.AddButton<LoadFansCommand>("Load Fans", "Browse to select and load a Mivatra catalogue of family types as per a .FANX library", ContextualHelpType.Url, "https://www.fanmaker.example/Content.aspx?ContentID=D5");
                    loadFansPushButton.Image = ImageHelper.PngImageSource("Mivatra-Logo-16.png");
                    loadFansPushButton.LargeImage = ImageHelper.PngImageSource("Mivatra-Logo-32.png");
                    scope.Resolve<Mivatra.Windows.IWindowLayoutInfoManager>().LoadWindowLayouts();

                    logger.Information("{ApplicationName:l} startup complete", applicationContext.GetApplicationNameAndTypeName());
                    return Result.Succeeded;
                }
                catch (Exception e)
                {
                    logger.Error(e, "Exception during startup");
                    scope.Resolve<IErrorDialogService>().ShowErrorDialog($"{applicationContext.GetApplicationNameAndTypeName()} failed to start", $"An error occurred during startup and the {applicationContext.GetApplicationNameAndTypeName()} has not been loaded properly.", e);
                    return Result.Succeeded;
                }
            }
        }

        /// <summary>
        /// LogService is resolved before the container is disposed, so it can be disposed last,
        /// after the final log line. The fan-loading window is closed before container disposal.
        /// Any exception there is logged and shown using the dialog service resolved beforehand,
        /// and the method returns Result.Failed.
        /// </summary>
        public Result OnShutdown(UIControlledApplication application)
        {
            logger.Information("{ApplicationName:l} shutting down", applicationContext.GetApplicationNameAndTypeName());
            var logService = container?.Resolve<LogService>();
            IErrorDialogService errorDialogService = null;
            if (container is not null)
            {
                errorDialogService = container.Resolve<IErrorDialogService>();
                try
                {
                    if (LoadFansCommandImpl.IsWindowOpen)
                        LoadFansCommandImpl.Shutdown();

                    container.Dispose();
                }
                catch (Exception e)
                {
                    logger.Error(e, "Exception during shutdown");
                    errorDialogService.ShowErrorDialog($"{applicationContext.GetApplicationNameAndTypeName()} did not shutdown properly", $"An error occurred during shutdown and the {applicationContext.GetApplicationNameAndTypeName()} may not have shutdown properly.", e);
                    return Result.Failed;
                }
            }
            logger.Information("{ApplicationName:l} shutdown complete", applicationContext.GetApplicationNameAndTypeName());
            logService?.Dispose();
            return Result.Succeeded;
        }

        void RemoveIdleWorkerScopeToken(object token)
        {
            if (token is null) throw new ArgumentNullException(nameof(token));
            lock (idleWorkerScopeSyncObj) idleWorkerScopeTokens.Remove(token);
        }

        /// <summary>
        /// Returns null when no resolver is available or resolution throws, so this handler never
        /// throws out of the AssemblyResolve event.
        /// </summary>
        Assembly ResolveAssembly(object sender, ResolveEventArgs args)
        {
            try
            {
                if (assemblyResolver is null)
                {
                    if (container is null) return null;
                    assemblyResolver = container.Resolve<IAssemblyResolver>();
                }
                return assemblyResolver.Resolve(args.Name);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
