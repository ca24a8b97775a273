using System;

namespace Mivatra
{
   /// <summary>
   /// A base implementation of <see cref="IDisposable"/> that invokes an action upon its disposal.
   /// </summary>
   public abstract class ScopeBase : Disposable
   {
      /// <summary>
      /// Starts true, so a scope runs OnExit on disposal unless Suppress was called first.
      /// </summary>
      private bool invokeOnExit = true;

      protected abstract void OnExit ();

      /// <summary>
      /// Disposes all managed objects.
      /// </summary>
      protected override void DisposeManaged ()
      {
         // Checked at disposal time, so Suppress or Restore called any time before Dispose decides
         // whether OnExit runs.
         if( invokeOnExit )
         {
            OnExit();
         }

         base.DisposeManaged();
      }

      /// <summary>
      /// Enables invoking the OnExit method when disposed.
      /// </summary>
      public void Restore ()
      {
         invokeOnExit = true;
      }

      /// <summary>
      /// Prevents the OnExit method from being invoked when disposed.
      /// </summary>
      public void Suppress ()
      {
         invokeOnExit = false;
      }
   }
}
