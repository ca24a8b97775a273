using System;
using System.IO;
using Mivatra.Context;

namespace Mivatra.Windows
{
    public class WindowLayoutInfoManagerFactory
    {
        private readonly IApplicationContext applicationContext;

        public WindowLayoutInfoManagerFactory(IApplicationContext applicationContext)
        {
            this.applicationContext = applicationContext ?? throw new ArgumentNullException(nameof(applicationContext));
        }

        /// <summary>
        /// The layouts are kept in WindowLayouts.xml in the application's data directory.
        /// </summary>
        public IWindowLayoutInfoManager CreateWindowLayoutInfoManager()
        {
            return new WindowLayoutInfoManager(Path.Combine(applicationContext.AppDataDirectory, "WindowLayouts.xml"));
        }
    }
}
