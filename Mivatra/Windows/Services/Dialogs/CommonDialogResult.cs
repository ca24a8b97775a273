/*
 * Dialog outcomes that follow the standard Windows dialog result numbering, with None as zero.
 */
namespace Mivatra.Windows.Services.Dialogs
{
    public enum CommonDialogResult
    {
        None = 0,
        OK = 1,
        Cancel = 2,
        Abort = 3,
        Retry = 4,
        Ignore = 5,
        Yes = 6,
        No = 7
    }
}
