/*
 * Membership tests that ask whether a value appears in a list or sequence, plus a helper that runs
 * an action on an object and returns the object for chaining.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Mivatra
{
   public static class Extensions
   {
      public static bool In<T> ( this T value, params T[] args )
      {
         return args.Contains( value );
      }   

      public static bool In<T> ( this T value, IEqualityComparer<T> comparer, params T[] args )
      {
         return args.Contains( value, comparer );
      }   

      public static bool In<T> ( this T value, IEnumerable<T> values )
      {
         // Copies the sequence to an array first, so it is fully enumerated even when the value
         // appears early.
         return values.ToArray().Contains( value );
      }   

      public static bool In<T> ( this T value, IEnumerable<T> values, IEqualityComparer<T> comparer )
      {
         return values.ToArray().Contains( value, comparer );
      }   

      public static T Invoke<T> ( this T obj, Action<T> action )
      {
         action.Invoke( obj );
         return obj;
      }
   }
}
