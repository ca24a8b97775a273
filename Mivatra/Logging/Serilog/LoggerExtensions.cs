/*
 * Adds ILogger helpers for Serilog: per-level overloads that take a LogMessageBuilder or a
 * callback that fills one, helpers that tag a logger with a readable source type name, and random
 * correlation ids. Each builder overload passes the builder's Template as the message template and
 * its Values as the positional property values. Each callback overload creates an empty builder,
 * runs the callback, then forwards to the builder overload of the same level. All levels follow
 * this same pattern.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
using Serilog;
using Serilog.Events;

namespace Mivatra.Logging.Serilog
{
    public static class LoggerExtensions
    {
        /// <summary>
        /// 36 symbols, each picked uniformly, so the default length of 6 allows 36^6 =
        /// 2,176,782,336 distinct ids.
        /// </summary>
        private const string CorrelationIdChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
        public const int DefaultCorrelationIdLength = 6;

        /// <summary>
        /// Seeded from the clock's tick count, truncated to an int. This one instance is shared by
        /// every caller of GenerateCorrelationId, which is why it is locked below.
        /// </summary>
        static readonly Random Random = new Random((int)DateTime.Now.Ticks);

        public static void Debug(this ILogger logger, LogMessageBuilder messageBuilder)
        {
            // Values are copied to an array so they bind, in the order they were added, to the
            // template's placeholders.
            logger.Debug(messageBuilder.Template, messageBuilder.Values.ToArray());
        }

        public static void Debug(this ILogger logger, Action<LogMessageBuilder> builderAction)
        {
            var messageBuilder = new LogMessageBuilder();

            // The callback runs before the level is checked inside Serilog, so the builder is
            // filled even when Debug is disabled. If the callback throws, nothing is logged.
            builderAction(messageBuilder);

            logger.Debug(messageBuilder);
        }

        public static void Debug(this ILogger logger, Exception exception, LogMessageBuilder messageBuilder)
        {
            // The exception goes to Serilog's exception slot, not into the template values, so it
            // appears on the event's Exception rather than in the message.
            logger.Debug(exception, messageBuilder.Template, messageBuilder.Values.ToArray());
        }

        public static void Debug(this ILogger logger, Exception exception,
            Action<LogMessageBuilder> builderAction)
        {
            var messageBuilder = new LogMessageBuilder();

            builderAction(messageBuilder);

            logger.Debug(exception, messageBuilder);
        }

        public static void Error(this ILogger logger, LogMessageBuilder messageBuilder)
        {
            logger.Error(messageBuilder.Template, messageBuilder.Values.ToArray());
        }

        public static void Error(this ILogger logger, Action<LogMessageBuilder> builderAction)
        {
            var messageBuilder = new LogMessageBuilder();

            builderAction(messageBuilder);

            logger.Error(messageBuilder);
        }

        public static void Error(this ILogger logger, Exception exception, LogMessageBuilder messageBuilder)
        {
            logger.Error(exception, messageBuilder.Template, messageBuilder.Values.ToArray());
        }

        public static void Error(this ILogger logger, Exception exception,
            Action<LogMessageBuilder> builderAction)
        {
            var messageBuilder = new LogMessageBuilder();

            builderAction(messageBuilder);

            logger.Error(exception, messageBuilder);
        }

        public static void Fatal(this ILogger logger, LogMessageBuilder messageBuilder)
        {
            logger.Fatal(messageBuilder.Template, messageBuilder.Values.ToArray());
        }

        public static void Fatal(this ILogger logger, Action<LogMessageBuilder> builderAction)
        {
            var messageBuilder = new LogMessageBuilder();

            builderAction(messageBuilder);

            logger.Fatal(messageBuilder);
        }

        public static void Fatal(this ILogger logger, Exception exception, LogMessageBuilder messageBuilder)
        {
            logger.Fatal(exception, messageBuilder.Template, messageBuilder.Values.ToArray());
        }

        public static void Fatal(this ILogger logger, Exception exception,
            Action<LogMessageBuilder> builderAction)
        {
            var messageBuilder = new LogMessageBuilder();

            builderAction(messageBuilder);

            logger.Fatal(exception, messageBuilder);
        }

        /// <summary>
        /// Sets SourceContext, the property Serilog uses for the logger's source, to a name that
        /// includes the namespace and any enclosing types. For example, a class Inner nested in
        /// Outer in namespace N becomes "N.Outer+Inner", and a constructed generic type shows its
        /// arguments in angle brackets.
        /// </summary>
        public static ILogger ForContextEx(this ILogger logger, System.Type type)
        {
            return logger.ForContext("SourceContext", type.FormatName(true, true));
        }

        public static ILogger ForContextEx<T>(this ILogger logger)
        {
            return logger.ForContextEx(typeof(T));
        }

        public static ILogger ForCurrentClassContext(this ILogger logger)
        {
            // Frame 0 is this method and frame 1 is its caller, so the logger is tagged with the
            // type that declares the calling method.
            var declaringType = new StackFrame(1).GetMethod().DeclaringType;
            return logger.ForContextEx(declaringType);
        }

        public static ILogger ForNewCorrelationId(this ILogger logger, string propertyName)
        {
            return logger.ForNewCorrelationId(propertyName, DefaultCorrelationIdLength);
        }

        public static ILogger ForNewCorrelationId(this ILogger logger, string propertyName, int length)
        {
            // The property name is checked first, so a blank name throws before any id is
            // generated.
            if (propertyName.IsNullOrWhiteSpace())
                throw new ArgumentException($"{nameof(propertyName)} cannot be null or whitespace", nameof(propertyName));

            // Each call returns a new child logger carrying a fresh id. Events from that logger
            // share the id, while the original logger is left without it.
            return logger.ForContext(propertyName, GenerateCorrelationId(length));
        }

        public static string GenerateCorrelationId()
        {
            return GenerateCorrelationId(DefaultCorrelationIdLength);
        }

        public static string GenerateCorrelationId(int length)
        {
            // Zero or a negative length is rejected; a length of 1 yields a single character.
            if (length <= 0)
                throw new ArgumentOutOfRangeException(nameof(length));

            var stringBuilder = new StringBuilder();
            // Appends one character per pass, so the loop runs exactly length times.
            while (stringBuilder.Length < length)
            {
                int index;
                // Random is not thread-safe, so calls from several threads take turns.
                lock (Random) index = Random.Next(CorrelationIdChars.Length);
                var ch = CorrelationIdChars[index];
                stringBuilder.Append(ch);
            }

            return stringBuilder.ToString();
        }

        public static void Information(this ILogger logger, LogMessageBuilder messageBuilder)
        {
            logger.Information(messageBuilder.Template, messageBuilder.Values.ToArray());
        }

        public static void Information(this ILogger logger, Action<LogMessageBuilder> builderAction)
        {
            var messageBuilder = new LogMessageBuilder();

            builderAction(messageBuilder);

            logger.Information(messageBuilder);
        }

        public static void Information(this ILogger logger, Exception exception, LogMessageBuilder messageBuilder)
        {
            logger.Information(exception, messageBuilder.Template, messageBuilder.Values.ToArray());
        }

        public static void Information(this ILogger logger, Exception exception,
            Action<LogMessageBuilder> builderAction)
        {
            var messageBuilder = new LogMessageBuilder();

            builderAction(messageBuilder);

            logger.Information(exception, messageBuilder);
        }

        public static void Verbose(this ILogger logger, LogMessageBuilder messageBuilder)
        {
            logger.Verbose(messageBuilder.Template, messageBuilder.Values.ToArray());
        }

        public static void Verbose(this ILogger logger, Action<LogMessageBuilder> builderAction)
        {
            var messageBuilder = new LogMessageBuilder();

            builderAction(messageBuilder);

            logger.Verbose(messageBuilder);
        }

        public static void Verbose(this ILogger logger, Exception exception, LogMessageBuilder messageBuilder)
        {
            logger.Verbose(exception, messageBuilder.Template, messageBuilder.Values.ToArray());
        }

        public static void Verbose(this ILogger logger, Exception exception,
            Action<LogMessageBuilder> builderAction)
        {
            var messageBuilder = new LogMessageBuilder();

            builderAction(messageBuilder);

            logger.Verbose(exception, messageBuilder);
        }

        public static void Warning(this ILogger logger, LogMessageBuilder messageBuilder)
        {
            logger.Warning(messageBuilder.Template, messageBuilder.Values.ToArray());
        }

        public static void Warning(this ILogger logger, Action<LogMessageBuilder> builderAction)
        {
            var messageBuilder = new LogMessageBuilder();

            builderAction(messageBuilder);

            logger.Warning(messageBuilder);
        }

        public static void Warning(this ILogger logger, Exception exception, LogMessageBuilder messageBuilder)
        {
            logger.Warning(exception, messageBuilder.Template, messageBuilder.Values.ToArray());
        }

        public static void Warning(this ILogger logger, Exception exception,
            Action<LogMessageBuilder> builderAction)
        {
            var messageBuilder = new LogMessageBuilder();

            builderAction(messageBuilder);

            logger.Warning(exception, messageBuilder);
        }
        
        /// <summary>
        /// Same forwarding as the per-level helpers, but the level is chosen by the caller at run
        /// time.
        /// </summary>
        public static void Write(this ILogger logger, LogEventLevel level, LogMessageBuilder messageBuilder)
        {
            logger.Write(level, messageBuilder.Template, messageBuilder.Values.ToArray());
        }

        public static void Write(this ILogger logger, LogEventLevel level, Action<LogMessageBuilder> builderAction)
        {
            var messageBuilder = new LogMessageBuilder();

            builderAction(messageBuilder);

            logger.Write(level, messageBuilder);
        }

        public static void Write(this ILogger logger, LogEventLevel level, Exception exception,
            LogMessageBuilder messageBuilder)
        {
            logger.Write(level, exception, messageBuilder.Template, messageBuilder.Values.ToArray());
        }

        public static void Write(this ILogger logger, LogEventLevel level, Exception exception,
            Action<LogMessageBuilder> builderAction)
        {
            var messageBuilder = new LogMessageBuilder();

            builderAction(messageBuilder);

            logger.Write(level, exception, messageBuilder);
        }
    }
}
