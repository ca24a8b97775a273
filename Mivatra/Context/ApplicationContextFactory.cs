/*
 * Builds ApplicationContext values from the main assembly's location. The base directory is the
 * assembly's folder. The config file is either an override taken relative to that folder or the
 * file beside the DLL. The app data directory depends on whether the assembly sits under Program
 * Files. The shorter overload uses default options, which neither override the config name nor set
 * a private app data path.
 */
using System;
using System.IO;
using System.Reflection;

namespace Mivatra.Context
{
	public class ApplicationContextFactory : IApplicationContextFactory
	{
		#region Methods

		public Mivatra.Context.ApplicationContext CreateApplicationContext(string applicationName, string applicationTypeName, Assembly mainAssembly, string appDataPath)
        {
			// With default options, OverrideConfigFileName is false and PrivateAppDataPath is
			// null. The context then uses the DLL's own config file, and app data is either
			// LocalApplicationData or the base directory.
			return CreateApplicationContext(applicationName, applicationTypeName, mainAssembly, appDataPath, ApplicationContextFactoryOptions.Default());
		}

		public Mivatra.Context.ApplicationContext CreateApplicationContext(string applicationName, string applicationTypeName, Assembly mainAssembly, string appDataPath, IApplicationContextFactoryOptions options)
		{
			// These checks repeat those in the ApplicationContext constructor, but they run before
			// Location is read and paths are built.
			if (applicationName.IsNullOrWhiteSpace())
			{
				throw new ArgumentException("applicationName cannot be null or whitespace", nameof(applicationName));
			}

			if (applicationTypeName.IsNullOrWhiteSpace())
			{
				throw new ArgumentException("applicationTypeName cannot be null or whitespace", nameof(applicationTypeName));
			}

			if (mainAssembly == null)
			{
				throw new ArgumentNullException(nameof(mainAssembly));
			}

			if (options == null)
			{
				throw new ArgumentNullException(nameof(options));
			}

			// A null result means no folder could be taken from the location. Stopping here avoids
			// building paths on null.
			var baseDirectory = Path.GetDirectoryName(mainAssembly.Location);
			if(baseDirectory == null)
            {
				throw new InvalidOperationException("Unable to determine base directory");
			}

			// An overriding name is taken relative to the assembly folder. Without an override,
			// the standard file beside the DLL is used, e.g. Mivatra.dll.config.
			var configFileName = options.OverrideConfigFileName
				? Path.Combine(baseDirectory, options.ConfigFileName)
				: mainAssembly.Location + ".config";

			// appDataPath is only used in the Program Files case; everywhere else it is ignored.
			var appDataDirectory = GetAppDataDirectory(baseDirectory, appDataPath, options.PrivateAppDataPath);

			return new Mivatra.Context.ApplicationContext(
				applicationName,
				applicationTypeName,
				mainAssembly,
				baseDirectory,
				configFileName,
				appDataDirectory);
		}

		private string GetAppDataDirectory(string baseDirectory, string appDataPath, string privateAppDataPath)
		{
			var programFilesPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
			// This is a case-insensitive prefix test against the ProgramFiles special folder. For
			// example, a base of "C:\Program Files\Mivatra" with appDataPath "Mivatra\Revit" gives
			// "%LOCALAPPDATA%\Mivatra\Revit".
			if (baseDirectory.StartsWith(programFilesPath, StringComparison.OrdinalIgnoreCase))
			{
				// appDataPath is not validated, so null makes Path.Combine throw
				// ArgumentNullException.
				return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), appDataPath);
			}

			if(!privateAppDataPath.IsNullOrWhiteSpace())
            {
				// A private path is relative to the install folder; e.g. "Data" gives
				// "<base>\Data".
				return Path.Combine(baseDirectory, privateAppDataPath);
			}

			// With neither case applying, app data lives in the assembly's folder itself.
			return baseDirectory;
		}

		#endregion Methods
	}
}
