/*
 * Builds an ApplicationContext from the application's names, main assembly and app-data path, with
 * an overload that also takes factory options.
 */
using System.Reflection;

namespace Mivatra.Context
{
    public interface IApplicationContextFactory
    {
        ApplicationContext CreateApplicationContext(string applicationName,
                                                    string applicationTypeName,
                                                    Assembly mainAssembly,
                                                    string appDataPath);

        /// <summary>
        /// The options carry a config file name, a flag for whether to override the default one,
        /// and a private app-data path.
        /// </summary>
        ApplicationContext CreateApplicationContext(string applicationName,
                                                    string applicationTypeName,
                                                    Assembly mainAssembly,
                                                    string appDataPath,
                                                    IApplicationContextFactoryOptions options);
    }
}
