// Replacement for the MaterialDesignThemes.Wpf UI kit (no registry here serves it): the Card and
// PackIcon controls, the PackIconKind members the add-in uses, the kit's XAML namespace and, in
// Themes/MaterialDesignTheme.Defaults.xaml, the MaterialDesignCircularProgressBar style.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://materialdesigninxaml.net/winfx/xaml/themes", "MaterialDesignThemes.Wpf")]

namespace MaterialDesignThemes.Wpf
{
    /// <summary>A content area with a raised look.</summary>
    public class Card : ContentControl
    {
        public Card()
        {
            Background = System.Windows.Media.Brushes.White;
            BorderBrush = System.Windows.Media.Brushes.LightGray;
            BorderThickness = new Thickness(1);
        }
    }

    public enum PackIconKind { Cancel, MagnifyScan }

    /// <summary>An icon chosen by Kind; shown as the kind's name.</summary>
    public class PackIcon : Control
    {
        public static readonly DependencyProperty KindProperty =
            DependencyProperty.Register(nameof(Kind), typeof(PackIconKind), typeof(PackIcon), new PropertyMetadata(PackIconKind.Cancel));

        public PackIconKind Kind
        {
            get => (PackIconKind)GetValue(KindProperty);
            set => SetValue(KindProperty, value);
        }
    }
}
