// Type shells of WPF's PresentationCore, for the test run under Mono, which has no WPF. They only
// let classes that name WPF types load (the add-in's container registers its windows); no WPF code
// runs. The tests' output gets them on Mono alone; elsewhere the real WPF is used.
namespace System.Windows.Media
{
    public class Visual : DependencyObject { }
}

namespace System.Windows
{
    public class UIElement : Media.Visual { }
}

namespace System.Windows.Input
{
    public static class CommandManager
    {
        public static void InvalidateRequerySuggested() => throw new NotSupportedException();
    }
}
