/*
 * Gives the default window title and the main window handle.
 */
namespace Mivatra.Windows
{
    public interface IWindowsApplicationContext
    {
        string DefaultWindowTitle { get; }

        nint GetMainWindowHandle();
    }
}
