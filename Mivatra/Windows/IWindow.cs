/*
 * An abstraction over a window: show, modal show with an optional owner handle, close with an
 * optional dialog result, and access to the native handle.
 */
using System.Windows;

namespace Mivatra.Windows
{
    public interface IWindow
    {
        void Close();
        void Close(bool? dialogResult);
        nint GetHandle();
        void Show();
        bool? ShowDialog();
        bool? ShowDialog(nint ownerWindowHandle);
        bool ShowInTaskbar { get; set; }
        WindowStartupLocation WindowStartupLocation { get; set; }
    }
}
