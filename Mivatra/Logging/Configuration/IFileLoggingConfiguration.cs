/*
 * File logging settings: an on/off switch, the level name as text, and the retained file count.
 */
namespace Mivatra.Logging.Configuration
{
    public interface IFileLoggingConfiguration
    {
        bool Enabled { get; }
        string LogLevel { get; }
        int RetainedFileCount { get; }
    }
}
