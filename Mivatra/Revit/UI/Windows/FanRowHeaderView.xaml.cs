/*
 * Code-behind for a fan row header that sets indicator visibility, button text and the progress
 * indicator directly from a FanViewModel instead of through bindings. On every DataContext change
 * it moves its change handlers from the old view model and its Status to the new ones, then
 * recomputes every visual. Afterwards it reacts only to IsLoadingType changes on the view model
 * and IsLoaded changes on the Status. The three missing-item indicators are recomputed only when
 * the DataContext changes.
 */
using Mivatra.ComponentModel;
using Mivatra.Windows;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Mivatra.Revit.UI.Windows
{
    /// <summary>
    /// Interaction logic for FanRowHeaderView.xaml
    /// </summary>
    public partial class FanRowHeaderView : UserControl
    {
        public FanRowHeaderView()
        {
            InitializeComponent();

            this.DataContextChanged += OnDataContextChanged;
        }

        public FanViewModel ViewModel
        {
            get => DataContext as FanViewModel;
            private set => DataContext = value;
        }

        void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Detaching from the old objects first means a replaced view model can no longer
            // update this control.
            if (e.OldValue is FanViewModel oldViewModel)
            {
                if (oldViewModel.Status is TypeStatusViewModel oldStatus)
                    oldStatus.RemovePropertyChangedHandler(OnStatusPropertyChanged);
            }
            if (e.OldValue is INotifyPropertyChanged oldDataContextNotifyPropertyChanged)
                oldDataContextNotifyPropertyChanged.RemovePropertyChangedHandler(OnDataContextPropertyChanged);

            if (e.NewValue is INotifyPropertyChanged newDataContextNotifyPropertyChanged)
                newDataContextNotifyPropertyChanged.AddPropertyChangedHandler(OnDataContextPropertyChanged);
            if (e.NewValue is FanViewModel newViewModel)
            {
                // The status handler attaches only if Status is a TypeStatusViewModel at the
                // moment the DataContext changes.
                if (newViewModel.Status is TypeStatusViewModel newStatus)
                    newStatus.AddPropertyChangedHandler(OnStatusPropertyChanged);
            }
            OnIsLoadingTypeChanged();
            OnIsLoadedChanged();

            // The three indicators form a cascade, so at most one is visible. A missing family
            // shows the first one. A family with no type shows the second. Both present with a
            // missing file shows the third. With HasFamily true and HasType false, only
            // TypeNotSpecifiedIndicator shows. A null view model hides all three. Hidden rather
            // than Collapsed keeps their layout space.
            FamilyNotSpecifiedIndicator.Visibility = (ViewModel?.HasFamily == false).ToVisibility(Visibility.Visible, Visibility.Hidden);
            TypeNotSpecifiedIndicator.Visibility = ((ViewModel?.HasFamily ?? false) && ViewModel?.HasType == false).ToVisibility(Visibility.Visible, Visibility.Hidden);
            FamilyFileNotFoundIndicator.Visibility = ((ViewModel?.HasFamily ?? false) && (ViewModel?.HasType ?? false) && ViewModel.FamilyFileExists == false).ToVisibility(Visibility.Visible, Visibility.Hidden);
        }

        void OnDataContextPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            e.For(nameof(FanViewModel.IsLoadingType), OnIsLoadingTypeChanged);
        }

        void OnIsLoadedChanged()
        {
            // Shows "Reload" only when the status reports loaded, and "Load" otherwise, including
            // when the view model or status is null.
            LoadButton.Content = ViewModel?.Status?.IsLoaded == true ? "Reload" : "Load";
        }

        void OnIsLoadingTypeChanged()
        {
            // The Load button needs a family, a type and an existing file, and no load in
            // progress. Progress and Cancel show only during a load, so Load and Cancel are never
            // visible together.
            LoadButton.Visibility = ((ViewModel?.HasFamily ?? false) && (ViewModel?.HasType ?? false) && ViewModel.FamilyFileExists && !ViewModel.IsLoadingType).ToVisibility(Visibility.Visible, Visibility.Hidden);
            ProgressIndicator.Visibility = (ViewModel?.IsLoadingType ?? false).ToVisibility(Visibility.Visible, Visibility.Hidden);
            CancelButton.Visibility = (ViewModel?.IsLoadingType ?? false).ToVisibility(Visibility.Visible, Visibility.Hidden);
        }

        void OnStatusPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            e.For(nameof(TypeStatusViewModel.IsLoaded), OnIsLoadedChanged);
        }
    }
}
