/*
 * Names common task dialog buttons, with None as the zero default.
 */
namespace Mivatra.Windows.Services.Dialogs
{
    public enum TaskDialogCommonButton
    {
        None = 0,
        Ok = 1,
        Yes = 2,
        No = 3,
        Cancel = 4,
        Retry = 5,
        Close = 6
    }
}
