/*
 * Runs the supplied action on Dispose through ScopeBase's exit hook, unless suppressed;
 * finalization alone never runs it.
 */
using System;

namespace Mivatra
{
   public class Scope : ScopeBase
   {
      private readonly Action action;

      public Scope ( Action action )
      {
         this.action = action ?? throw new ArgumentNullException( nameof( action ) );
      }

      protected override void OnExit ()
      {
         action?.Invoke();
      }
   }
}
