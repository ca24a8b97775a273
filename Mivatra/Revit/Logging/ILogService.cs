/*
 * A Serilog service that turns on file logging with a base name, level and retained file count,
 * and returns the Logger.
 */
using Serilog.Core;
using Serilog.Events;

namespace Mivatra.Revit.Logging
{
    internal interface ILogService
    {
        void EnableFileLogging(string baseFileName, LogEventLevel level, int retainedFileCount);
        Logger GetLogger();
    }
}
