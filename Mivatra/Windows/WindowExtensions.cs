using System;
using System.Windows;
using System.Windows.Interop;
using Mivatra.Windows.ViewModels;

namespace Mivatra.Windows
{
    public static class WindowExtensions
    {
        /// <summary>
        /// Forwards the window's events to its DataContext when that is an IWindowViewModel. The
        /// DataContext is read when each event fires, so it may be set after this call.
        /// </summary>
        public static void AddViewModelAdapter(this Window window)
        {
            window.Activated += (s, e) => (window.DataContext as IWindowViewModel)?.OnActivated();
            window.Deactivated += (s, e) => (window.DataContext as IWindowViewModel)?.OnDeactivated();
            window.Closing += (s, e) => (window.DataContext as IWindowViewModel)?.OnClosing(e);
            window.Closed += (s, e) => (window.DataContext as IWindowViewModel)?.OnClosed();
            window.ContentRendered += (s, e) => (window.DataContext as IWindowViewModel)?.OnContentRendered();
        }

        /// <summary>
        /// Setting DialogResult closes a window shown with ShowDialog; without a result the window
        /// is simply closed.
        /// </summary>
        public static void Close(this Window window, bool? dialogResult)
        {
            if (dialogResult.HasValue)
                window.DialogResult = dialogResult;
            else
                window.Close();
        }

        public static nint GetHandle(this Window window) => new WindowInteropHelper(window).EnsureHandle();

        /// <summary>
        /// Restores the window's stored position, size and state when its native window is created,
        /// overriding the startup location, and records them in the layout when the window closes.
        /// The manager's SaveChanges writes them.
        /// </summary>
        public static void PersistLayout(this Window window, IWindowLayoutInfoManager layoutInfoManager, string key)
        {
            var layout = layoutInfoManager.GetLayoutInfo(key);
            window.SourceInitialized += (s, e) =>
            {
                if (layout.Left.HasValue && layout.Top.HasValue)
                {
                    window.WindowStartupLocation = WindowStartupLocation.Manual;
                    window.Left = layout.Left.Value;
                    window.Top = layout.Top.Value;
                }
                if (layout.Width.HasValue) window.Width = layout.Width.Value;
                if (layout.Height.HasValue) window.Height = layout.Height.Value;
                if (layout.IsMaximized == true) window.WindowState = WindowState.Maximized;
            };
            window.Closing += (s, e) =>
            {
                // A close deferred by the view model keeps the window open, so nothing is recorded.
                if (e.Cancel) return;
                var bounds = window.RestoreBounds;
                layout.Left = bounds.Left;
                layout.Top = bounds.Top;
                layout.Width = bounds.Width;
                layout.Height = bounds.Height;
                layout.IsMaximized = window.WindowState == WindowState.Maximized;
                layout.IsModified = true;
            };
        }

        public static void SetOwnerWindow(this Window window, nint ownerWindowHandle)
        {
            new WindowInteropHelper(window).Owner = ownerWindowHandle;
        }
    }
}
