/*
 * Shows an open-file dialog with a title and filter. fileName is passed by ref, so it goes in and
 * can come back out.
 */
namespace Mivatra.Windows.Services.Dialogs
{
    public interface IOpenFileDialogService
    {
        CommonDialogResult Show(nint ownerWindowHandle, string title, string filter, ref string fileName);
    }
}
