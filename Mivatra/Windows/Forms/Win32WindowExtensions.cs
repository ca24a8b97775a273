/*
 * Wraps a raw window handle as IWin32Window, so WinForms dialogs can be given an owner window that
 * is known only by its handle.
 */
using System;
using System.Windows.Forms;

namespace Mivatra.Windows.Forms
{
    internal class Win32Window : IWin32Window
    {
        public Win32Window(IntPtr handle)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; }
    }

    public static class Win32WindowExtensions
    {
        public static IWin32Window ToWin32Window(this IntPtr handle)
        {
            return new Win32Window(handle);
        }
    }
}
