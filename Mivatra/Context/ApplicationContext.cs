/*
 * Immutable description of the running application: its name, type name, main assembly and three
 * paths. ApplicationContextFactory derives the paths from the assembly's location and its options.
 * The constructor checks every argument, and the get-only properties keep the values fixed
 * afterwards.
 */
using System.Reflection;

namespace Mivatra.Context
{
    public class ApplicationContext : IApplicationContext
	{
		#region Constructors

		public ApplicationContext(string applicationName, string applicationTypeName, Assembly mainAssembly, string baseDirectory, string configFileName, string appDataDirectory)
		{
			// Each string goes through TrimToNull, and a null result throws ArgumentException
			// naming that parameter. The stored value is the TrimToNull result, not the raw
			// argument.
			ApplicationName = applicationName.TrimToNull() ?? throw new System.ArgumentException("applicationName cannot be null or whitespace", nameof(applicationName));
			ApplicationTypeName = applicationTypeName.TrimToNull() ?? throw new System.ArgumentException("applicationTypeName cannot be null or whitespace", nameof(applicationTypeName));
			// The assembly is only null-checked. Its Location is not read here, so the paths
			// passed in are trusted as given.
			MainAssembly = mainAssembly ?? throw new System.ArgumentNullException(nameof(mainAssembly));
			BaseDirectory = baseDirectory.TrimToNull() ?? throw new System.ArgumentException("baseDirectory cannot be null or whitespace", nameof(baseDirectory));
			ConfigFileName = configFileName.TrimToNull() ?? throw new System.ArgumentException("configFileName cannot be null or whitespace", nameof(configFileName));
			AppDataDirectory = appDataDirectory.TrimToNull() ?? throw new System.ArgumentException("appDataDirectory cannot be null or whitespace", nameof(appDataDirectory));
		}

		#endregion Constructors

		#region Properties

		public string AppDataDirectory { get; }

		public string ApplicationName { get; }

		public string ApplicationTypeName { get; }

		public string BaseDirectory { get; }

		public string ConfigFileName { get; }

		public Assembly MainAssembly { get; }

		#endregion Properties
	}
}
