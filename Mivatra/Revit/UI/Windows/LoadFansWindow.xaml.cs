/*
 * Shows the fan loading window, with its layout persisted under a fixed key and its view model
 * made by a factory and held as the DataContext. The code-behind follows the view model's State
 * and switches which panels are visible. The busy panel shows during Loading, the fan grid and
 * project card during Loaded or Refreshing, and the error panel during LoadingFailed. While
 * Refreshing, the refresh button becomes a cancel button. The IWindow members forward closing, the
 * native handle and a modal show with an optional owner.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Mivatra.ComponentModel;
using Mivatra.Data;
using Mivatra.Windows;
using Mivatra.Windows.Input;

namespace Mivatra.Revit.UI.Windows {
    public partial class LoadFansWindow : Window, ILoadFansWindow {

        public const string LayoutPersistenceKey = nameof(LoadFansWindow);

        public LoadFansWindow() {

            // Resources are merged before InitializeComponent so the XAML can resolve them while
            // loading.
            this.Resources.MergedDictionaries.Add(ResourceHelper.LoadWindowResources());
            InitializeComponent();

            this.AddViewModelAdapter();

            // Hooked up before the other constructor assigns the view model, so that first
            // assignment already runs OnDataContextChanged.
            this.DataContextChanged += OnDataContextChanged;
        }

        public LoadFansWindow(ILoadFansWindowViewModelFactory viewModelFactory, IWindowLayoutInfoManager layoutInfoManager) : this() {
            if (layoutInfoManager == null) {
                throw new ArgumentNullException(nameof(layoutInfoManager));
            }

            // Layout persistence is set up before the view model is created.
            this.PersistLayout(layoutInfoManager, LayoutPersistenceKey);

            this.ViewModel = viewModelFactory.CreateViewModel(this);
        }

        public void Dispose() {
            // Only the view model is disposed here; closing the window does not call this.
            this.ViewModel?.Dispose();
        }

        void IWindow.Close(bool? dialogResult) => this.Close(dialogResult);
        nint IWindow.GetHandle() => this.GetHandle();

        /// <summary>
        /// The handler moves from the old context to the new one, so a replaced view model no
        /// longer drives the window.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {

            (e.OldValue as INotifyPropertyChanged)?.RemovePropertyChangedHandler(OnDataContextPropertyChanged);

            (e.NewValue as INotifyPropertyChanged)?.AddPropertyChangedHandler(OnDataContextPropertyChanged);

            // Applies the new view model's current state at once instead of waiting for its next
            // change.
            OnViewModelStateChanged();
        }

        private void OnDataContextPropertyChanged(object? sender, PropertyChangedEventArgs e) {
            e.For(nameof(LoadFansWindowViewModel.State), OnViewModelStateChanged);
        }

        private void OnViewModelStateChanged() {

            // With no view model, every panel ends up collapsed.
            MainBusyContent.Visibility = ViewModel?.State == LoadFansWindowState.Loading ? Visibility.Visible : Visibility.Collapsed;
            FansGrid.Visibility = ViewModel?.State.In(LoadFansWindowState.Loaded, LoadFansWindowState.Refreshing) == true ? Visibility.Visible : Visibility.Collapsed;
            ProjectDetailsCard.Visibility = ViewModel?.State.In(LoadFansWindowState.Loaded, LoadFansWindowState.Refreshing) == true ? Visibility.Visible : Visibility.Collapsed;
            MainErrorContent.Visibility = ViewModel?.State.In(LoadFansWindowState.LoadingFailed) == true ? Visibility.Visible : Visibility.Collapsed;

            if (ViewModel is not null) {
                if (ViewModel.State.In(LoadFansWindowState.Refreshing)) {

                    // Reconfigures the button only on the switch to Refreshing; repeated state
                    // notifications leave it as is.
                    if (RefreshButton.Command != ViewModel.CancelCommand) {
                        RefreshButton.Command = ViewModel.CancelCommand;
                        RefreshButtonTextBlock.Text = "Cancel";
                        RefreshButton.ToolTip = "Cancel";
                        RefreshButtonProgress.Visibility = Visibility.Visible;
                        RefreshButtonIcon.Width = 16.0;
                        RefreshButtonIcon.Height = 16.0;
                        RefreshButtonIcon.Kind = MaterialDesignThemes.Wpf.PackIconKind.Cancel;

                        // A resource reference lets the style be looked up from the window's
                        // resources, so style changes are picked up.
                        RefreshButton.SetResourceReference(Control.StyleProperty, "FlatCancelButton");
                    }
                }
                else {

                    if (RefreshButton.Command != ViewModel.RefreshCommand) {
                        RefreshButton.Command = ViewModel.RefreshCommand;
                        RefreshButtonTextBlock.Text = "Refresh";
                        RefreshButton.ToolTip = "Refresh Type status and placed counts";
                        // Hidden rather than Collapsed keeps the progress indicator's space in the
                        // layout.
                        RefreshButtonProgress.Visibility = Visibility.Hidden;
                        RefreshButtonIcon.Width = 32.0;
                        RefreshButtonIcon.Height = 32.0;
                        RefreshButtonIcon.Kind = MaterialDesignThemes.Wpf.PackIconKind.MagnifyScan;

                        RefreshButton.SetResourceReference(Control.StyleProperty, "FlatButton");
                    }
                }
            }
        }

        bool? IWindow.ShowDialog(nint ownerWindowHandle) {
            // A zero handle means no owner is set and the dialog is shown unowned.
            if (ownerWindowHandle != IntPtr.Zero) {
                this.SetOwnerWindow(ownerWindowHandle);
            }

            return this.ShowDialog();
        }

        public LoadFansWindowViewModel? ViewModel {
            get => this.DataContext as LoadFansWindowViewModel;
            private set => this.DataContext = value;
        }
    }
}
