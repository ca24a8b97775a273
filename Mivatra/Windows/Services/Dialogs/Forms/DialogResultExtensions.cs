using System.Windows.Forms;

namespace Mivatra.Windows.Services.Dialogs.Forms
{
    /// <summary>
    /// Extensions for <see cref="DialogResult"/>
    /// </summary>
    internal static class DialogResultExtensions
    {
        /// <summary>
        /// Converts <see cref="DialogResult"/> to <see cref="CommonDialogResult"/>
        /// </summary>
        /// <param name="dialogResult">The dialog result.</param>
        public static CommonDialogResult ToCommonDialogResult(this DialogResult dialogResult)
        {
            // A direct numeric cast. It depends on CommonDialogResult declaring the same
            // underlying values as DialogResult. If the two ever diverge, this returns a wrong
            // member or an undefined value without throwing.
            return (CommonDialogResult)dialogResult;
        }
    }
}
