using System;

namespace Mivatra
{
   public static class VersionExtensions
   {
      /// <summary>
      /// Returns the string representation of the value of this instance with at least the specified 
      /// number of fields separated by periods. The return value takes into account the number of fields 
      /// that the method expects and the version that is actually present.
      /// </summary>
      /// <param name="minFieldCount">The minimum number of fields to include in the returned string.</param>
      /// <returns>The return value can have the following number of fields, depending on the value 
      /// of fieldCount and the number of defined components in the current Version object.</returns>
      public static string ToStringMinimal ( this Version version, int minFieldCount = 2 )
      {
         if( minFieldCount >= 4 || version.Revision > 0 )
            return version.ToString( 4 );
         else if( minFieldCount >= 3 || version.Build > 0 )
            return version.ToString( 3 );
         else if( minFieldCount >= 2 || version.Minor != 0 )
            return version.ToString( 2 );
         else
            return version.ToString( 1 );
      }
   }
}
