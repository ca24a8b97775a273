/*
 * Adds batch AddRange and RemoveRange to ObservableCollection, raising one Reset after the batch
 * instead of one event per item. A per-instance token holds the suppressed flag: SuppressChanges
 * sets it, OnCollectionChanged drops events while it is set, and clearing it fires
 * CollectionChangesResumed, which is answered here with a Reset.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows.Threading;

namespace Mivatra.Collections.ObjectModel
{
    public class ObservableCollectionEx<T> : ObservableCollection<T>
    {
        private readonly ObservableCollectionToken token;

        public ObservableCollectionEx()
        {
            this.token = new ObservableCollectionToken();
            // Each constructor subscribes the same way, so ending suppression produces a Reset
            // whichever constructor built the collection.
            this.token.CollectionChangesResumed += this.OnCollectionChangesResumed;
        }

        public ObservableCollectionEx(IEnumerable<T> collection)
            : base(collection)
        {
            this.token = new ObservableCollectionToken();
            this.token.CollectionChangesResumed += this.OnCollectionChangesResumed;
        }

        public ObservableCollectionEx(List<T> list)
            : base(list)
        {
            this.token = new ObservableCollectionToken();
            this.token.CollectionChangesResumed += this.OnCollectionChangesResumed;
        }

        public void AddRange(IEnumerable<T> items)
        {
            if (items is null)
            {
                throw new ArgumentNullException(nameof(items));
            }

            // The whole loop runs suppressed. If the collection was not already suppressed, even
            // an empty items goes through suppress and resume and so raises one Reset.
            using (this.SuppressChanges())
            {
                foreach (var item in items)
                {
                    this.Add(item);
                }
            }
        }

        /// <summary>
        /// This runs after the token has cleared its flag, so the Reset passes the
        /// IsChangesSuppressed check.
        /// </summary>
        private void OnCollectionChangesResumed(object sender, EventArgs e)
        {
            this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public void RemoveRange(IEnumerable<T> items)
        {
            if (items is null)
            {
                throw new ArgumentNullException(nameof(items));
            }

            using (this.SuppressChanges())
            {
                foreach (var item in items)
                {
                    // Remove skips items that are not present, and each duplicate entry in items
                    // removes one more occurrence.
                    this.Remove(item);
                }
            }
        }

        public override event NotifyCollectionChangedEventHandler CollectionChanged;

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (!this.IsChangesSuppressed)
            {
                using (this.BlockReentrancy())
                {
                    var eventHandler = this.CollectionChanged;

                    if (!(eventHandler is null))
                    {
                        foreach (NotifyCollectionChangedEventHandler handler in eventHandler.GetInvocationList())
                        {
                            // Handlers owned by a DispatcherObject on another thread are invoked
                            // synchronously through its Dispatcher at DataBind priority. Every
                            // other handler runs on the calling thread.
                            if (handler.Target is DispatcherObject dispatcherObj && !dispatcherObj.CheckAccess())
                            {
                                dispatcherObj.Dispatcher.Invoke(
                                    DispatcherPriority.DataBind, handler, this, e);
                            }
                            else
                            {
                                handler(this, e);
                            }
                        }
                    }
                }
            }
        }

        public bool IsChangesSuppressed
        {
            get { return this.token.IsChangesSuppressed; }
        }

        public IDisposable SuppressChanges()
        {
            // The scope is built before the flag is set, so it records the earlier state. With
            // nested calls the inner scope sees true and does not resume, so only the outermost
            // one leads to the Reset.
            var scope = new SuppressCollectionChangedScope<T>(this.token);
            this.token.SuppressChanges();

            return scope;
        }
    }
}
