using System;
using Mivatra.Windows.Services.Dialogs;
using Mivatra.Windows.Services.Dialogs.Forms;

namespace VelraLia
{
    public static class FanOpenFileDialog
    {
        /// <summary>
        /// Asks for a .fanx file; returns false when the user cancels.
        /// </summary>
        public static bool OpenFileDialog(out string fanxFilePath)
        {
            fanxFilePath = null;
            return new OpenFileDialogService().Show(IntPtr.Zero, "Open Fan Schedule", "Fan Schedule (*.fanx)|*.fanx", ref fanxFilePath) == CommonDialogResult.OK;
        }
    }
}
