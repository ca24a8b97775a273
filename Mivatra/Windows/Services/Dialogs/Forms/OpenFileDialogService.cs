/*
 * Shows a WinForms open-file dialog owned by the given window handle. The chosen path comes back
 * through the ref parameter, and the dialog result is returned.
 */
using System;
using System.IO;
using WinForms = System.Windows.Forms;

using Mivatra.Windows.Forms;

namespace Mivatra.Windows.Services.Dialogs.Forms
{
    public class OpenFileDialogService : IOpenFileDialogService
    {
        public CommonDialogResult Show(IntPtr ownerWindowHandle, string title, string filter, ref string fileName)
        {
            // The using declaration disposes the dialog when the method returns.
            using var dialog = new WinForms.OpenFileDialog
            {
                Title = title,
                Filter = filter
            };

            // An existing file presets both folder and name, and an existing folder sets only the
            // start folder. Any other text goes into the file name box as typed.
            if (!fileName.IsNullOrWhiteSpace())
            {
                if (File.Exists(fileName))
                {
                    dialog.InitialDirectory = Path.GetDirectoryName(fileName);
                    dialog.FileName = Path.GetFileName(fileName);
                }
                else if (Directory.Exists(fileName))
                {
                    dialog.InitialDirectory = fileName;
                }
                else
                {
                    dialog.FileName = fileName;
                }
            }

            var result = dialog.ShowDialog(ownerWindowHandle.ToWin32Window()).ToCommonDialogResult();

            // On cancel or any other result, fileName keeps the value the caller passed in.
            if (result == CommonDialogResult.OK)
            {
                fileName = dialog.FileName;
            }

            return result;
        }
    }
}
