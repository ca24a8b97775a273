// Replacement for the Serilog.Sinks.EventLog package (no registry here serves it): the EventLog(...)
// configuration method that the add-in's LogService calls, writing each event through
// System.Diagnostics.EventLog under the given source.
using System;
using System.Diagnostics;
using System.IO;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;
using Serilog.Formatting.Display;
using Serilog.Sinks.EventLog;

namespace Serilog
{
    public static class LoggerConfigurationEventLogExtensions
    {
        public static LoggerConfiguration EventLog(this LoggerSinkConfiguration loggerConfiguration, string source,
            string outputTemplate = "{Message}{NewLine}{Exception}", IEventIdProvider eventIdProvider = null,
            LogEventLevel restrictedToMinimumLevel = LevelAlias.Minimum)
        {
            var sink = new EventLogSink(source, new MessageTemplateTextFormatter(outputTemplate, null), eventIdProvider);
            return loggerConfiguration.Sink(sink, restrictedToMinimumLevel);
        }
    }
}

namespace Serilog.Sinks.EventLog
{
    public interface IEventIdProvider
    {
        ushort ComputeEventId(LogEvent logEvent);
    }

    public class EventLogSink : ILogEventSink
    {
        readonly string source;
        readonly MessageTemplateTextFormatter formatter;
        readonly IEventIdProvider eventIdProvider;

        public EventLogSink(string source, MessageTemplateTextFormatter formatter, IEventIdProvider eventIdProvider)
        {
            this.source = source ?? throw new ArgumentNullException(nameof(source));
            this.formatter = formatter;
            this.eventIdProvider = eventIdProvider;
        }

        public void Emit(LogEvent logEvent)
        {
            var text = new StringWriter();
            formatter.Format(logEvent, text);
            var type = logEvent.Level >= LogEventLevel.Error ? EventLogEntryType.Error
                : logEvent.Level == LogEventLevel.Warning ? EventLogEntryType.Warning : EventLogEntryType.Information;
            // With no eventIdProvider, every entry is written with event id 0 in this stub,
            // whereas the package's sink falls back to a provider that derives the id from a hash
            // of the message template.
            System.Diagnostics.EventLog.WriteEntry(source, text.ToString(), type, eventIdProvider?.ComputeEventId(logEvent) ?? 0);
        }
    }
}
