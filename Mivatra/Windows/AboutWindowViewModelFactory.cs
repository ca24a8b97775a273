/*
 * Holds one about-info instance and builds view models that pair it with a given window.
 */
using System;

namespace Mivatra.Windows
{
   public class AboutWindowViewModelFactory : IAboutWindowViewModelFactory
   {
      private readonly IAboutInfo info;

      public AboutWindowViewModelFactory ( IAboutInfo info )
      {
         this.info = info ?? throw new ArgumentNullException( nameof( info ) );
      }

      public AboutWindowViewModel CreateViewModel ( IAboutWindow window )
      {
         // Every view model created by this factory shares the same info instance.
         return new AboutWindowViewModel( window, info );
      }
   }
}
