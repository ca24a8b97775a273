using System;
using System.Collections.Generic;

namespace Mivatra
{
   public static class StringExtensions
   {
      /// <summary>
      /// Appends a value to the end of the current string if the condition is true.
      /// </summary>
      public static string AppendIf ( this string s, bool condition, string value )
      {
         // A null s with condition true yields just the value, because interpolation renders null
         // as empty.
         return condition ? $"{s}{value}" : s;
      }

      /// <summary>
      /// Converts an empty string ("") to null.
      /// </summary>
      /// <param name="s">The string converted.</param>
      /// <returns>null if the string is either null or an empty string (""); the original string otherwise.</returns>
      public static string AsNullIfEmpty ( this string s )
      {
         // Whitespace-only strings such as " " are kept; use AsNullIfEmptyOrWhiteSpace to drop
         // them too.
         return !s.IsNullOrEmpty() ? s : null;
      }

      /// <summary>
      /// Converts an empty or whitespace string to null.
      /// </summary>
      /// <param name="s">The string to convert.</param>
      /// <returns>null if the string is either null, empty or a whitespace string; the original string otherwise.</returns>
      public static string AsNullIfEmptyOrWhiteSpace ( this string s )
      {
         return !s.IsNullOrWhiteSpace() ? s : null;
      }

      /// <summary>
      /// Indicates whether a string is null or empty.
      /// </summary>
      /// <param name="s">The string to test.</param>
      /// <returns>True if the string is null or empty; False otherwise.</returns>
      public static bool IsNullOrEmpty ( this string s )
      {
         // Being an extension method, this is safe to call on a null reference and returns true.
         return String.IsNullOrEmpty( s );
      }

      /// <summary>
      /// Indicates whether a string is null, empty or a whitespace string.
      /// </summary>
      /// <param name="s">The string to test.</param>
      /// <returns>True if the string is null, empty or a whitespace string; False otherwise.</returns>
      public static bool IsNullOrWhiteSpace ( this string s )
      {
         return String.IsNullOrWhiteSpace( s );
      }

      /// <summary>
      /// Concatenates the members of a constructed <see cref="IEnumerable{T}"/>
      /// collection of type <see cref="String"/>.
      /// </summary>
      /// <param name="strings">A collection that contains the strings to concatenate.</param>
      /// <param name="separator">The string to use as a separator. (The separator is included in the 
      ///    returned string only if values has more than one element.)</param>
      /// <returns>
      /// A string that consists of the members of values delimited by the separator string.
      /// If values has no members, the method returns <see cref="String.Empty"/>.
      /// </returns>
      public static string Join ( this IEnumerable<string> strings, string separator )
      {
         // A null element in strings is written as an empty string between separators.
         return String.Join( separator, strings );
      }

      /// <summary>
      /// Returns a new string in which all leading and trailing white space characters in the current instance have been removed.
      /// If there are no leading or trailing white space characters in the current string, then the current instance is returned.
      /// If the current instance is null, empty or white space, then null is returned.
      /// </summary>
      /// <returns>A new string with leading and trailing white space removed, or the current instance if there is none.</returns>
      public static string TrimToNull ( this string s )
      {
         // Example: "  abc " becomes "abc", while "   " and "" both become null.
         return s.IsNullOrWhiteSpace() ? null : s.Trim();
      }
   }
}
