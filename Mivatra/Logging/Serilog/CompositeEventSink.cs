/*
 * Sends each Serilog log event to every registered sink, so one sink can stand in for several. If
 * a sink throws, the error goes to Serilog's SelfLog and the remaining sinks still receive the
 * event.
 */
using System;
using System.Collections.Generic;

using Serilog.Core;
using Serilog.Debugging;
using Serilog.Events;

namespace Mivatra.Logging.Serilog
{
    public class CompositeEventSink : ILogEventSink
    {
        /// <summary>
        /// A set, so adding the same sink instance twice registers it once and a single Remove
        /// drops it.
        /// </summary>
        private readonly HashSet<ILogEventSink> sinks;

        public CompositeEventSink()
        {
            sinks = new HashSet<ILogEventSink>();
        }

        public void Add(ILogEventSink sink)
        {
            sinks.Add(sink);
        }

        public void Emit(LogEvent logEvent)
        {
            foreach (var sink in sinks)
            {
                try
                {
                    sink.Emit(logEvent);
                }
                catch (Exception ex)
                {
                    SelfLog.WriteLine("Caught exception while emitting to sink {0}: {1}", sink, ex);
                }
            }
        }

        public void Remove(ILogEventSink sink)
        {
            sinks.Remove(sink);
        }
    }
}
