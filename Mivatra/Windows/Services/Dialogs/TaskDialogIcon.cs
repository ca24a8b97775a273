/*
 * Names task dialog icons; None, declared first, is the implicit zero.
 */
namespace Mivatra.Windows.Services.Dialogs
{
    public enum TaskDialogIcon
    {
        None,
        Shield,
        Information,
        Error,
        Warning
    }
}
