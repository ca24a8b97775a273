/*
 * Exposes the about information to the view and provides a command that closes the window.
 */
using System;
using System.Windows.Input;
using Mivatra.Windows.Input;
using Mivatra.Windows.ViewModels;

namespace Mivatra.Windows
{
   public class AboutWindowViewModel : WindowViewModel, IAboutWindowViewModel
   {
      private readonly IAboutWindow window;

      public AboutWindowViewModel ( IAboutWindow window, IAboutInfo info )
      {
         // Both arguments are required; a null argument throws ArgumentNullException.
         this.window = window ?? throw new ArgumentNullException( nameof( window ) );
         Info = info ?? throw new ArgumentNullException( nameof( info ) );
         CloseCommand = new RelayCommand( Close );
      }

      private void Close ()
      {
         window.Close();
      }

      #region CloseCommand

      public ICommand CloseCommand { get; }

      #endregion

      public string Copyright => Info.CopyrightText;
      public string Description => Info.Description;
      /// <summary>
      /// False for null, empty or whitespace-only descriptions.
      /// </summary>
      public bool HasDescription => !Description.IsNullOrWhiteSpace();

      public IAboutInfo Info { get; }
      public string ProductName => Info.ProductName;
      public string Version => Info.Version.ToStringMinimal();
   }
}
