/*
 * Configuration section with three optional file logging attributes: Enabled, LogLevel and
 * RetainedFileCount. Values are kept in the base class's property bag under keys equal to the
 * property names. Attributes in the config file must therefore use exactly those names.
 */
using System.Configuration;

namespace Mivatra.Logging.Configuration
{
    public class FileLoggingConfigurationSection : ConfigurationSection, IFileLoggingConfiguration
	{
		#region Fields

		private const string EnabledPropertyName = nameof(Enabled);
		private const string LogLevelPropertyName = nameof(LogLevel);
		private const string RetainedFileCountPropertyName = nameof(RetainedFileCount);

		#endregion Fields

		#region Properties

		/// <summary>
		/// The string default "false" is converted to bool by the configuration system, so an
		/// absent attribute reads as false.
		/// </summary>
		[ConfigurationProperty(EnabledPropertyName, IsRequired = false, DefaultValue = "false")]
		public bool Enabled
		{
			get => (bool)base[EnabledPropertyName];
			set => base[EnabledPropertyName] = value;
		}

		/// <summary>
		/// Any string is accepted and returned as written; it is not checked against log level
		/// names here.
		/// </summary>
		[ConfigurationProperty(LogLevelPropertyName, IsRequired = false, DefaultValue = "Information")]
		public string LogLevel
		{
			get => (string)base[LogLevelPropertyName];
			set => base[LogLevelPropertyName] = value;
		}

		/// <summary>
		/// 14 is used when the attribute is absent. No range check is applied, so zero or negative
		/// values pass through.
		/// </summary>
		[ConfigurationProperty(RetainedFileCountPropertyName, IsRequired = false, DefaultValue = 14)]
		public int RetainedFileCount
		{
			get => (int)base[RetainedFileCountPropertyName];
			set => base[RetainedFileCountPropertyName] = value;
		}
		#endregion Properties
	}
}
