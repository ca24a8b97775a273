using System.Diagnostics;

namespace Mivatra.Windows
{
    public class WindowsApplicationContext : IWindowsApplicationContext
    {
        public WindowsApplicationContext(string defaultWindowTitle)
        {
            DefaultWindowTitle = defaultWindowTitle;
        }

        public string DefaultWindowTitle { get; }

        /// <summary>
        /// The host process's main window (Revit's), which owns dialogs shown without an owner.
        /// </summary>
        public nint GetMainWindowHandle()
        {
            using (var process = Process.GetCurrentProcess())
                return process.MainWindowHandle;
        }
    }
}
