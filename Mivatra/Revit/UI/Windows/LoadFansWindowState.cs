/*
 * The window states. Default is zero and so is the value of an unset field.
 */
namespace Mivatra.Revit.UI.Windows
{
    public enum LoadFansWindowState
    {
        Default,
        Loading,
        Refreshing,
        Loaded,
        LoadingCanceled,
        LoadingFailed,
    }
}
