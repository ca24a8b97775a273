/*
 * Code-behind for the about dialog: it loads shared window resources, builds the XAML view, takes
 * its view model from a factory as DataContext, and forwards the IWindow members to the WPF
 * Window.
 */
using System;
using System.Windows;

namespace Mivatra.Windows
{
   public partial class AboutWindow : Window, IAboutWindow
   {
      public AboutWindow ()
      {
         // Merged before InitializeComponent so resources referenced by the XAML are found while
         // it loads.
         Resources.MergedDictionaries.Add( Mivatra.Revit.UI.ResourceHelper.LoadWindowResources() );
         InitializeComponent();
         this.AddViewModelAdapter();
      }

      public AboutWindow ( IAboutWindowViewModelFactory viewModelFactory )
         : this()
      {
         if( viewModelFactory == null )
         {
            throw new ArgumentNullException( nameof( viewModelFactory ) );
         }

         // Runs after the parameterless constructor, so the view is already built when the factory
         // receives it.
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

      bool? IWindow.ShowDialog ( IntPtr ownerWindowHandle )
      {
         // A zero handle means no owner is set.
         if( ownerWindowHandle != IntPtr.Zero )
         {
            this.SetOwnerWindow( ownerWindowHandle );
         }

         return ShowDialog();
      }

      public AboutWindowViewModel ViewModel
      {
         // Null whenever DataContext holds anything other than this view model type.
         get => DataContext as AboutWindowViewModel;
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
