/*
 * Exposes the drawing directory and the install path.
 */
using System.IO;

namespace Mivatra.Revit.UI.Windows
{
    public interface IMivatraSelectionProgramContext
    {
        DirectoryInfo DrawingDirectory { get; }
        string InstallPath { get; }
    }
}
