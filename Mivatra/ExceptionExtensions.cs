/*
 * Strips AggregateException wrappers that hold at most one inner exception.
 */
using System;

namespace Mivatra
{
   public static class ExceptionExtensions
   {
      public static Exception Trim ( this Exception ex )
      {
         // Two or more inner exceptions stop the loop; zero inner exceptions yields null.
         while( ex is AggregateException aggregateException &&
                aggregateException.InnerExceptions.Count <= 1 )
         {
            ex = aggregateException.InnerException;
         }

         return ex;
      }
   }
}
