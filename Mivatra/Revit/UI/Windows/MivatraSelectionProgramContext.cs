/*
 * Locates an external selection program's install path from the current user's registry and
 * derives its drawings folder from it. Both values are computed on first access and then cached.
 */
using Microsoft.Win32;
using System;
using System.IO;

namespace Mivatra.Revit.UI.Windows
{
    public class MivatraSelectionProgramContext : IMivatraSelectionProgramContext
    {
        private readonly Lazy<DirectoryInfo> drawingDirectory;
        private readonly Lazy<string> installPath;

        public MivatraSelectionProgramContext()
        {
            installPath = new Lazy<string>(GetInstallPath);
            drawingDirectory = new Lazy<DirectoryInfo>(GetDrawingDirectory);
        }

        public DirectoryInfo DrawingDirectory => drawingDirectory.Value;

        /// <summary>
        /// Returns the Resources\Drawings folder beside the file named by the registry path. It is
        /// null when that path is missing or no file exists there, and the returned folder itself
        /// is not checked for existence.
        /// </summary>
        private DirectoryInfo GetDrawingDirectory()
        {
            if (File.Exists(installPath.Value))
            {
                var directoryName = Path.GetDirectoryName(installPath.Value);
                if (directoryName is not null)
                    return new DirectoryInfo(Path.Combine(directoryName, "Resources", "Drawings"));
            }
            return null;
        }

        string GetInstallPath()
        {
            // OpenSubKey gives null for a missing key, and the "as" cast gives null for a
            // non-string value, so both cases yield a null install path.
            using (var key = Registry.CurrentUser.OpenSubKey(@"Software\Ixnonia Group\SelectionProgram"))
                return key?.GetValue("Path") as string;
        }

        public string InstallPath => installPath.Value;
    }
}
