using System;

namespace Mivatra
{
   /// <summary>
   /// A base implementation of <see cref="IDisposable"/>.
   /// </summary>
   public class Disposable : IDisposable
   {
      private bool isDisposed;

      /// <summary>
      /// Releases all resources used by this object.
      /// </summary>
      public void Dispose ()
      {
         // Only Dispose(true) runs DisposeManaged; a second call does nothing because isDisposed
         // is already set.
         Dispose( true );
      }

      private void Dispose ( bool disposing )
      {
         // Guards against running the dispose hooks twice when both Dispose and the finalizer
         // reach here.
         if( !isDisposed )
         {
            if( disposing )
            {
               DisposeManaged();
            }

            DisposeUnmanaged();

            isDisposed = true;
         }
      }

      /// <summary>
      /// Disposes all managed objects.
      /// </summary>
      protected virtual void DisposeManaged ()
      {
      }

      /// <summary>
      /// Disposes all unmanaged objects.
      /// </summary>
      protected virtual void DisposeUnmanaged ()
      {
      }

      /// <summary>
      /// Releases unmanaged resources when this object is finalized.
      /// </summary>
      ~Disposable ()
      {
         // Passes false so managed objects, which may already be finalized, are not touched from
         // the finalizer thread.
         Dispose( false );
         GC.SuppressFinalize( this );
      }
   }
}
