/*
 * Builds one Serilog logger lazily and shares it through GetLogger, writing to trace output, the
 * Windows event log and a composite sink whose level can be changed later. EnableFileLogging adds
 * a rolling file sink to that composite sink and sets its level. It therefore needs GetLogger to
 * have run first, because the composite sink and level switch are only created in CreateLogger and
 * are null before then. Disposing the service disposes the logger.
 */
using Mivatra.Context;
using Mivatra.Logging;
using Mivatra.Logging.Serilog;
using Serilog;
using Serilog.Core;
using Serilog.Events;
using Serilog.Formatting.Display;
using Serilog.Sinks.RollingFile;
using System;
using System.IO;

namespace Mivatra.Revit.Logging
{
    internal class LogService : Disposable, ILogService
    {
        private readonly IApplicationContext applicationContext;
        private readonly object syncObj = new object();

        private CompositeEventSink compositeSink;
        private LoggingLevelSwitch compositeSinkLevelSwitch;
        private Logger logger;

        public LogService(IApplicationContext applicationContext)
        {
            if (applicationContext == null)
                throw new ArgumentNullException(nameof(applicationContext));
            this.applicationContext = applicationContext;
        }

        private Logger CreateLogger()
        {
            compositeSink = new CompositeEventSink();
            compositeSinkLevelSwitch = new LoggingLevelSwitch(LogEventLevel.Information);
            // The logger lets everything through and each sink filters on its own: trace from
            // Debug, event log from Error, and the composite sink from its switch, which starts at
            // Information.
            return new LoggerConfiguration()
                .MinimumLevel.Verbose()
                .Enrich.WithProperty("Application", "Revit")
                .Enrich.WithProperty("Add-In", "Mivatra")
                .Enrich.WithProperty("RevitVersion", 2022)
                .Enrich.WithProcessId()
                .Enrich.WithThreadId()
                .Enrich.WithThreadName()
                .WriteTo.Trace(restrictedToMinimumLevel: LogEventLevel.Debug, outputTemplate: "{Timestamp:HH:mm:ss.fff zzz} {ProcessId} {ThreadId}-{ThreadName} {Level} [{SourceContext}] {Message}{NewLine}{Exception}")
                .WriteTo.Async(a =>
                {
                    // Both sinks sit behind an async wrapper with a 10000-event buffer; with
                    // blocking turned off, events are dropped when the buffer is full rather than
                    // stalling the caller.
                    a.EventLog(LoggingConstants.EventSourceName, outputTemplate: "{Message}{NewLine}{Exception}", eventIdProvider: null, restrictedToMinimumLevel: LogEventLevel.Error);
                    a.Sink(compositeSink, LogEventLevel.Verbose, compositeSinkLevelSwitch);
                }, 10000, false)
                .CreateLogger();
        }

        protected override void DisposeManaged()
        {
            logger?.Dispose();
            base.DisposeManaged();
        }

        public void EnableFileLogging(string baseFileName, LogEventLevel level, int retainedFileCount)
        {
            compositeSinkLevelSwitch.MinimumLevel = level;
            // For a base name of addin the pattern is AppDataDirectory\Logs\addin-{Date}.log, and
            // the rolling sink fills in {Date} per day; shared lets several processes write to the
            // same file.
            var logFilePath = Path.Combine(Path.Combine(applicationContext.AppDataDirectory, "Logs"), baseFileName + "-{Date}.log");
            var formatter = new MessageTemplateTextFormatter("{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} {ProcessId} {ThreadId}-{ThreadName} {Level} [{SourceContext}] {Message}{NewLine}{Exception}", null);
            var rollingFileSink = new RollingFileSink(logFilePath, formatter, fileSizeLimitBytes: null, retainedFileCountLimit: retainedFileCount, shared: true);
            compositeSink.Add(rollingFileSink);
        }

        public Logger GetLogger()
        {
            // The lock makes concurrent first calls create a single logger.
            lock (syncObj)
                if (logger == null)
                    logger = CreateLogger();
            return logger;
        }
    }
}
