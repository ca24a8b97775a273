using System.IO;

namespace Mivatra.Context
{
    public static class ApplicationContextExtensions
	{
		#region Methods

		public static string GetApplicationNameAndTypeName(this IApplicationContext context)
        {
			// Joins with a single space, e.g. "Mivatra" and "Revit" give "Mivatra Revit".
			return context.ApplicationName + " " + context.ApplicationTypeName;
		}

		public static string ResolvePathFromAssemblyLocation(this IApplicationContext context, string path)
		{
			// A relative path resolves against the main assembly's folder, not the working
			// directory. An absolute path comes back normalised.
			return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(context.MainAssembly.Location), path));
		}

		#endregion Methods
	}
}
