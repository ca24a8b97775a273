/*
 * Fluent setters for ApplicationContextFactoryOptions. Each one changes the given instance and
 * returns that same instance, so calls can chain.
 */
namespace Mivatra.Context
{
    public static class ApplicationContextFactoryOptionsExtensions
    {
        #region Methods

        public static ApplicationContextFactoryOptions WithConfigFileName(this ApplicationContextFactoryOptions options, string configFileName)
        {
            // The flag must be set along with the name. Without it the factory ignores
            // ConfigFileName and uses the file beside the DLL.
            options.OverrideConfigFileName = true;
            options.ConfigFileName = configFileName;

            return options;
        }

        public static ApplicationContextFactoryOptions WithPrivateAppDataPath(this ApplicationContextFactoryOptions options, string privateAppDataPath)
        {
            options.PrivateAppDataPath = privateAppDataPath;

            return options;
        }

        #endregion Methods
    }
}
