// Type shells of WPF's PresentationFramework, for the test run under Mono, which has no WPF. They
// only let classes that name WPF types load (the add-in's container registers its windows); no WPF
// code runs: each member throws. The tests' output gets them on Mono alone.
namespace System.Windows
{
    public enum WindowStartupLocation { Manual, CenterScreen, CenterOwner }

    public class FrameworkElement : UIElement { }

    public class Window : Controls.ContentControl
    {
        public bool ShowInTaskbar { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public WindowStartupLocation WindowStartupLocation { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public void Close() => throw new NotSupportedException();
        public void Show() => throw new NotSupportedException();
        public bool? ShowDialog() => throw new NotSupportedException();
        protected virtual void OnClosing(ComponentModel.CancelEventArgs e) => throw new NotSupportedException();
    }
}

namespace System.Windows.Markup
{
    public interface IStyleConnector
    {
        void Connect(int connectionId, object target);
    }
}

namespace System.Windows.Controls
{
    public class Control : FrameworkElement { }
    public class ContentControl : Control { }
    public class UserControl : ContentControl { }
    public class Button : ContentControl { }
    public class Panel : FrameworkElement { }
    public class Grid : Panel { }
    public class StackPanel : Panel { }
    public class TextBlock : FrameworkElement { }
    public class ProgressBar : Control { }
    public class DataGrid : Control { }
    public class ContextMenu : Control { }
}
