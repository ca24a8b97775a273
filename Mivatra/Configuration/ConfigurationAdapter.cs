/*
 * Wraps a System.Configuration.Configuration object and reads typed sections from it, either by
 * the type's full name or by an explicit section name. The fallback overloads call a supplied
 * factory when a section is absent. Only the named fallback also registers the new section in the
 * configuration, so a later Save writes it to the file.
 */
using System;
using System.Configuration;

namespace Mivatra.Configuration
{
    public class ConfigurationAdapter : IConfiguration
	{
		#region Constructors

		public ConfigurationAdapter(System.Configuration.Configuration configuration)
		{
			this.configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
		}

		#endregion Constructors

		#region Methods

		public T GetSection<T>() where T : ConfigurationSection
		{
			// The section key is the type's full name, e.g.
			// "Mivatra.Logging.Configuration.FileLoggingConfigurationSection".
			return GetSection<T>(typeof(T).FullName);
		}

		public T GetSection<T>(Func<T> defaultFunc) where T : ConfigurationSection
		{
			var section = GetSection<T>();

			if (section == null)
			{
				// This default is only returned: it is never added to the configuration, so Save
				// does not persist it.
				section = defaultFunc();
			}

			return section;
		}

		public T GetSection<T>(string name) where T : ConfigurationSection
		{
			// A missing section gives null; a section of another type under this name makes the
			// cast throw InvalidCastException.
			return (T)configuration.GetSection(name);
		}

		public T GetSection<T>(string name, Func<T> defaultFunc) where T : ConfigurationSection
		{
			var section = GetSection<T>(name);

			if (section == null)
			{
				section = defaultFunc();

				var type = typeof(T);
				// The section declaration written on Save must name both the type and its
				// assembly, e.g. "Mivatra.Logging.Configuration.FileLoggingConfigurationSection,
				// Mivatra", so the runtime can load it later.
				section.SectionInformation.Type = type.FullName + ", " + type.Assembly.GetName().Name;

				configuration.Sections.Add(name, section);
			}

			return section;
		}

		public void Save()
        {
            configuration.Save();
        }

        #endregion Methods

        #region Fields

        private readonly System.Configuration.Configuration configuration;

		#endregion Fields
	}
}
