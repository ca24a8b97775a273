/*
 * Looks up a key and falls back to a supplied value, or to the type's default, when the key is
 * absent.
 */
using System.Collections.Generic;

namespace Mivatra
{
   public static class DictionaryExtensions
   {
      public static TValue GetValueOrDefault<TKey, TValue> ( this Dictionary<TKey, TValue> dictionary, TKey key )
      {
         // Delegates to the three-argument overload with default(TValue).
         return GetValueOrDefault( dictionary, key, default );
      }

      public static TValue GetValueOrDefault<TKey, TValue> ( this Dictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue )
      {
         return dictionary.TryGetValue( key, out TValue value ) ? value : defaultValue;
      }
   }
}
