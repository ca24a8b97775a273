/*
 * Shows a schedule file picker. fileName is passed by ref, so it goes in and the chosen name can
 * come back.
 */
using Mivatra.Windows.Services.Dialogs;

namespace Mivatra.Revit.UI.Windows
{
    public interface IOpenMivatraScheduleFileDialogService
    {
        CommonDialogResult Show(nint ownerWindowHandle, ref string fileName);
    }
}
