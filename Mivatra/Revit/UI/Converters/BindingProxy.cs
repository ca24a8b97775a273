namespace Mivatra.Revit.UI.Converters
{
    using System.Windows;

    /// <summary>
    /// A Freezable picks up the inherited DataContext outside the visual tree, so resources can
    /// bind to Data to reach it.
    /// </summary>
    public class BindingProxy : Freezable
    {
        /// <summary>
        /// Freezable needs this to create copies of the derived type.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new BindingProxy();
        }

        #region Data

        // Using a DependencyProperty as the backing store for Data.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data", typeof(object), typeof(BindingProxy), new UIPropertyMetadata(null));

        public object Data
        {
            get { return GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        #endregion
    }
}
