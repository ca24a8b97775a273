/*
 * Lets callers set up factory options in a callback. The callback is applied to a fresh options
 * instance, not to shared defaults.
 */
using System;
using System.Reflection;

namespace Mivatra.Context
{
    public static class ApplicationContextFactoryExtensions
    {
        #region Methods

        public static ApplicationContext CreateApplicationContext(
        this IApplicationContextFactory factory,
        string applicationName,
        string applicationTypeName,
        Assembly mainAssembly,
        string appDataPath,
        Action<ApplicationContextFactoryOptions> optionsAction)
        {
            var options = new ApplicationContextFactoryOptions();
            // The action runs once before the factory is called. A null action throws
            // NullReferenceException here.
            optionsAction(options);

            return factory.CreateApplicationContext(applicationName, applicationTypeName, mainAssembly, appDataPath, options);
        }

        #endregion Methods
    }
}
