/*
 * Resolves a possibly relative URI against a base, leaving absolute URIs untouched.
 */
using System;

namespace Mivatra
{
   public static class UriExtensions
   {
      public static Uri ResolveFrom ( this Uri uri, string baseUri, UriKind uriKind = UriKind.RelativeOrAbsolute )
      {
         // The string base is parsed even when the URI is already absolute, so a malformed base
         // still throws.
         return uri.ResolveFrom( new Uri( baseUri, uriKind ) );
      }

      public static Uri ResolveFrom ( this Uri uri, Uri baseUri )
      {
         return uri.IsAbsoluteUri ? uri : new Uri( baseUri, uri );
      }

      public static Uri ResolveFrom ( this Uri uri, Func<Uri> baseUriFunc )
      {
         // The base delegate runs only for relative URIs.
         return uri.IsAbsoluteUri ? uri : new Uri( baseUriFunc.Invoke(), uri );
      }
   }
}
