/*
 * Holds the event source name used by the logging code.
 */
namespace Mivatra.Logging
{
    public class LoggingConstants
    {
        public const string EventSourceName = "Mivatra Revit Add-In";
    }
}
