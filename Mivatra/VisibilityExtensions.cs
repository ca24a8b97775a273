/*
 * Maps booleans to WPF Visibility values: Visible for true and Collapsed for false unless other
 * values are passed.
 */
using System.Windows;

namespace Mivatra
{
   public static class VisibilityExtensions
   {
      public static Visibility ToVisibility ( this bool value,
                                              Visibility trueValue = Visibility.Visible,
                                              Visibility falseValue = Visibility.Collapsed )
      {
         return value ? trueValue : falseValue;
      }

      public static Visibility? ToVisibility ( this bool? value,
                                               Visibility trueValue = Visibility.Visible,
                                               Visibility falseValue = Visibility.Collapsed )
      {
         // A null input stays null rather than mapping to falseValue; true and false go through
         // the bool overload.
         return value?.ToVisibility( trueValue, falseValue );
      }
   }
}
