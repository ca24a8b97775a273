/*
 * Ends a suppression period and resumes notifications only if they were on when the scope began.
 */
using System;

namespace Mivatra.Collections.ObjectModel
{
    public class SuppressCollectionChangedScope<T> : ScopeBase
    {
        private readonly ObservableCollectionToken token;
        private readonly bool wasChangesSuppressed;

        internal SuppressCollectionChangedScope(ObservableCollectionToken token)
        {
            this.token = token ?? throw new ArgumentNullException(nameof(token));
            // This is read before ObservableCollectionEx.SuppressChanges sets the flag, so it
            // holds the state from before the scope.
            this.wasChangesSuppressed = token.IsChangesSuppressed;
        }

        protected override void OnExit()
        {
            if (!this.wasChangesSuppressed)
            {
                this.token.ResumeChanges();
            }
        }
    }
}
