/*
 * Code-behind for the update dialog. It builds the XAML view, takes its view model from a factory
 * as DataContext, and follows that view model's State property to show the busy, error or result
 * content and the matching buttons. When DataContext is replaced, it unhooks the old view model's
 * change handler and hooks the new one. The IWindow members forward to the WPF Window.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Mivatra.ComponentModel;
using Extensions = Mivatra.Extensions;

namespace Mivatra.Windows
{
   public partial class UpdateWindow : Window, IUpdateWindow
   {
      public UpdateWindow ()
      {
         Resources.MergedDictionaries.Add( Mivatra.Revit.UI.ResourceHelper.LoadWindowResources() );
         InitializeComponent();
         this.AddViewModelAdapter();
         // Subscribed inside this constructor, so when the factory constructor later assigns
         // ViewModel, that change is already watched.
         DataContextChanged += OnDataContextChanged;
      }

      public UpdateWindow ( IUpdateWindowViewModelFactory viewModelFactory )
         : this()
      {
         if( viewModelFactory == null )
         {
            throw new ArgumentNullException( nameof( viewModelFactory ) );
         }

         ViewModel = viewModelFactory.CreateViewModel( this );
      }

      void IWindow.Close ( bool? dialogResult )
      {
         this.Close( dialogResult );
      }

      IntPtr IWindow.GetHandle ()
      {
         return this.GetHandle();
      }

      /// <summary>
      /// Moves the property-change handler from the old view model to the new one, so a replaced
      /// view model no longer drives this window, then refreshes at once because the new one may
      /// already be in any state.
      /// </summary>
      private void OnDataContextChanged ( object sender, DependencyPropertyChangedEventArgs e )
      {
          (e.OldValue as INotifyPropertyChanged)?.RemovePropertyChangedHandler( OnDataContextPropertyChanged );
          (e.NewValue as INotifyPropertyChanged)?.AddPropertyChangedHandler( OnDataContextPropertyChanged );

         OnViewModelStateChanged();
      }

      private void OnDataContextPropertyChanged ( object sender, PropertyChangedEventArgs e )
      {
         e.For( nameof( UpdateWindowViewModel.State ), OnViewModelStateChanged );
      }

      /// <summary>
      /// With no view model every test is false, so all these parts collapse; while Checking, only
      /// the busy content shows.
      /// </summary>
      private void OnViewModelStateChanged ()
      {
         MainBusyContent.Visibility = ( ViewModel?.State == UpdateWindowState.Checking ).ToVisibility();
         MainErrorContent.Visibility = ( ViewModel?.State == UpdateWindowState.CheckFailed ).ToVisibility();
         MainContent.Visibility = ( ViewModel?.State == UpdateWindowState.CheckCompleted ).ToVisibility();
         // State.In yields a nullable bool when ViewModel is null; comparing it with true turns
         // that null into false.
         RetryButton.Visibility = ( ViewModel?.State.In( UpdateWindowState.CheckFailed,
                                                         UpdateWindowState.CheckCanceled ) == true ).ToVisibility();
         // IsUpdateAvailable is read only after the state test passes, which also proves ViewModel
         // is not null.
         GetUpdateButton.Visibility = ( ViewModel?.State == UpdateWindowState.CheckCompleted && ViewModel.IsUpdateAvailable ).ToVisibility();
         CloseButton.Visibility = ( ViewModel?.State.In( UpdateWindowState.CheckCompleted,
                                                         UpdateWindowState.CheckCanceled,
                                                         UpdateWindowState.CheckFailed ) == true ).ToVisibility();
      }

      bool? IWindow.ShowDialog ( IntPtr ownerWindowHandle )
      {
         if( ownerWindowHandle != IntPtr.Zero )
         {
            this.SetOwnerWindow( ownerWindowHandle );
         }

         return ShowDialog();
      }
	  
      public UpdateWindowViewModel ViewModel
      {
         get => DataContext as UpdateWindowViewModel;
         set => DataContext = value;
      }

      #region Implementation of IWindow

      void IWindow.Close ()
      {
         Close();
      }

      void IWindow.Show ()
      {
         Show();
      }

      bool? IWindow.ShowDialog ()
      {
         return ShowDialog();
      }

      bool IWindow.ShowInTaskbar
      {
         get => ShowInTaskbar;
         set => ShowInTaskbar = value;
      }

      WindowStartupLocation IWindow.WindowStartupLocation
      {
         get => WindowStartupLocation;
         set => WindowStartupLocation = value;
      }

      #endregion
   }
}
