/*
 * Settings for creating an ApplicationContext: a config file override and a private app-data path.
 */
namespace Mivatra.Context
{
    public interface IApplicationContextFactoryOptions
    {
        string ConfigFileName { get; }
        bool OverrideConfigFileName { get; }
        string PrivateAppDataPath { get; }
    }
}
