/*
 * Holds a lock-guarded suppressed flag and raises CollectionChangesSuppressed or
 * CollectionChangesResumed only when the flag actually changes value.
 */
using System;

namespace Mivatra.Collections.ObjectModel
{
    internal class ObservableCollectionToken
    {
        private readonly object syncObj = new object();

        private bool isChangesSuppressed;

        public event EventHandler<EventArgs> CollectionChangesResumed;

        public event EventHandler<EventArgs> CollectionChangesSuppressed;

        public bool IsChangesSuppressed
        {
            get
            {
                lock (syncObj)
                {
                    return this.isChangesSuppressed;
                }
            }
            set
            {
                // The flag is written under the lock, but the events fire after it is released, so
                // handlers run without holding syncObj.
                var changed = false;

                lock (syncObj)
                {
                    // Setting the current value again changes nothing and raises no event. For
                    // example, calling SuppressChanges twice fires CollectionChangesSuppressed
                    // once.
                    if (value != this.isChangesSuppressed)
                    {
                        this.isChangesSuppressed = value;
                        changed = true;
                    }
                }

                if (changed)
                {
                    if (value)
                    {
                        this.CollectionChangesSuppressed?.Invoke(this, EventArgs.Empty);
                    }
                    else
                    {
                        this.CollectionChangesResumed?.Invoke(this, EventArgs.Empty);
                    }
                }
            }
        }

        public void ResumeChanges()
        {
            this.IsChangesSuppressed = false;
        }

        public void SuppressChanges()
        {
            this.IsChangesSuppressed = true;
        }
    }
}
