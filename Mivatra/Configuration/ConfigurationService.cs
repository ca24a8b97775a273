/*
 * Opens .NET configuration files and passes each to the injected factory, which wraps it as an
 * IConfiguration. It can open the executable's file at a given user level, a file at an explicit
 * path, or the file beside an assembly. The assembly overload only builds a path and goes through
 * the path overload.
 */
using System;
using System.Configuration;
using System.Reflection;
using Mivatra.Composition;

namespace Mivatra.Configuration
{
    public class ConfigurationService : IConfigurationService
	{
		#region Constructors

		public ConfigurationService(IFactory<ConfigurationAdapter, System.Configuration.Configuration> configurationFactory)
		{
			this.configurationFactory = configurationFactory ?? throw new ArgumentNullException(nameof(configurationFactory));
		}

		#endregion Constructors

		#region Methods

		public IConfiguration OpenConfiguration(ConfigurationUserLevel userLevel)
		{
			var configuration = ConfigurationManager.OpenExeConfiguration(userLevel);
			// The raw Configuration is never returned; callers only see the factory's adapter.
			return configurationFactory.Create(configuration);
		}

		public IConfiguration OpenConfiguration(string fileName)
		{
			// Mapping only ExeConfigFilename makes the file at fileName act as the executable's
			// configuration, whatever process is running.
			var file = new ExeConfigurationFileMap
			{
				ExeConfigFilename = fileName
			};

			// ConfigurationUserLevel.None opens just the mapped file, without merging any per-user
			// roaming or local files.
			var configuration = ConfigurationManager.OpenMappedExeConfiguration(file, ConfigurationUserLevel.None);
			return configurationFactory.Create(configuration);
		}

		public IConfiguration OpenConfiguration(Assembly assembly)
        {
			// This is the add-in's own file beside its DLL, e.g. Mivatra.dll.config.
			var fileName = assembly.Location + ".config";
			return OpenConfiguration(fileName);
        }

        #endregion Methods

        #region Fields

        private readonly IFactory<ConfigurationAdapter, System.Configuration.Configuration> configurationFactory;

		#endregion Fields
	}
}
