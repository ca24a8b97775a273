/*
 * Runs work items on the thread that calls ProcessPendingWorkItems, while the callers that submit
 * them wait on other threads. ProcessWorkItemAsync queues an item under a lock, raises
 * WorkItemQueued and blocks on a task-pool thread until the item's wait handle is set or the token
 * is cancelled. ProcessPendingWorkItems drains the queue first in, first out, records each item's
 * result and signals its handle. The waiting caller then turns that result into a normal return or
 * an exception.
 */
using Autodesk.Revit.UI;
using Mivatra.ComponentModel;
using Mivatra.Logging.Serilog;
using Mivatra.Threading;
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using ILogger = Serilog.ILogger;

namespace Mivatra.Revit.Services
{
    public class RevitIdleWorker : NotifyPropertyChanged, IRevitIdleWorker
    {
        private readonly ILogger logger;
        private readonly List<RevitIdleWorkItemInfo> workItems = new List<RevitIdleWorkItemInfo>();
        private readonly object workItemsSyncObj = new object();

        public RevitIdleWorker(ILogger logger)
        {
            this.logger = logger?.ForContextEx<RevitIdleWorker>() ?? throw new ArgumentNullException(nameof(logger));
        }

        private IRevitIdleWorkItemInfo EnqueueWorkItem(IRevitIdleWorkItem workItem, CancellationToken cancellationToken)
        {
            var info = new RevitIdleWorkItemInfo(workItem, cancellationToken);

            lock (workItemsSyncObj)
            {
                workItems.Add(info);
            }

            // The event fires after the lock is released, so handlers already see the item through
            // IsWorkItemPending and TryDequeueWorkItem.
            OnWorkItemQueued();

            return info;
        }

        public bool IsWorkItemPending
        {
            get
            {
                lock (workItemsSyncObj)
                {
                    return workItems.Count > 0;
                }
            }
        }

        protected virtual void OnWorkItemQueued()
        {
            WorkItemQueued?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Items queued while this loop runs are also processed before it returns, since the queue
        /// is checked again after each item.
        /// </summary>
        public void ProcessPendingWorkItems(UIApplication application)
        {
            while (TryDequeueWorkItem(out var info))
            {
                ProcessWorkItem(application, info);
            }
        }

        /// <summary>
        /// Sets Result to Completed, Canceled or Failed and keeps the exception on failure; a token
        /// already cancelled when the item comes up skips Execute. The finally block signals the
        /// handle on every path, so the waiting caller wakes once this method ends.
        /// </summary>
        private void ProcessWorkItem(UIApplication application, RevitIdleWorkItemInfo info)
        {
            try
            {
                if (info.CancellationToken.IsCancellationRequested)
                {
                    logger.Debug("Work Item of type {WorkItemType} canceled", info.WorkItem.GetType());

                    info.Result = RevitIdleWorkItemResult.Canceled;
                    return;
                }

                logger.Debug("Processing Work Item of type {WorkItemType}", info.WorkItem.GetType());

                info.WorkItem.Execute(application, info.CancellationToken);
                info.Result = RevitIdleWorkItemResult.Completed;
            }
            catch (OperationCanceledException)
            {
                logger.Debug("Work Item of type {WorkItemType} canceled", info.WorkItem.GetType());

                info.Result = RevitIdleWorkItemResult.Canceled;
            }
            catch (Exception ex)
            {
                logger.Debug("Error processing Work Item of type {WorkItemType} - {ExceptionType}: {Message}", info.WorkItem.GetType(), ex.GetType().Name, ex.Message);

                info.Result = RevitIdleWorkItemResult.Failed;
                info.Exception = ex;
            }
            finally
            {
                info.WaitHandle.Set();
            }
        }

        /// <summary>
        /// If the token fires first and the entry is still queued, it is withdrawn and the caller
        /// throws at once. If the entry was already dequeued, the caller waits for it to finish
        /// instead, since it may be running and changing the document.
        /// </summary>
        private void ProcessWorkItem(IRevitIdleWorkItem workItem, CancellationToken cancellationToken)
        {
            using (var info = EnqueueWorkItem(workItem, cancellationToken))
            {
                var waitResult = new[] { info.WaitHandle, cancellationToken.WaitHandle }.WaitAny();

                if (waitResult == cancellationToken.WaitHandle)
                {
                    if (TryRemoveWorkItem(info))
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                    }

                    info.WaitHandle.WaitOne();
                }

                // An item that finishes after cancellation is still reported by its own result.
                // Completed returns normally, even though the token was cancelled; Canceled always
                // throws, even when the item stopped for a reason other than this token.
                if (info.Result == RevitIdleWorkItemResult.Canceled)
                {
                    throw new OperationCanceledException(cancellationToken);
                }
                else if (info.Result == RevitIdleWorkItemResult.Failed)
                {
                    throw new RevitIdleWorkItemFailedException("Work Item processing failed", info.Exception);
                }
            }
        }

        public Task ProcessWorkItemAsync(IRevitIdleWorkItem workItem, CancellationToken cancellationToken)
        {
            // Because the token is passed to Task.Run, a token already cancelled before the task
            // starts cancels it without queueing the item.
            return Task.Run(() => ProcessWorkItem(workItem, cancellationToken), cancellationToken);
        }

        /// <summary>
        /// Takes the oldest entry, at index 0, under the same lock that EnqueueWorkItem and
        /// TryRemoveWorkItem use, so each entry is taken by at most one of this method and
        /// TryRemoveWorkItem.
        /// </summary>
        private bool TryDequeueWorkItem(out RevitIdleWorkItemInfo info)
        {
            lock (workItemsSyncObj)
            {
                if (workItems.Count > 0)
                {
                    info = workItems[0];
                    _ = workItems.Remove(info);

                    return true;
                }

                info = null;
                return false;
            }
        }

        private bool TryRemoveWorkItem(IRevitIdleWorkItemInfo entry)
        {
            lock (workItemsSyncObj)
            {
                // Matches the caller's own entry by reference, so only it is withdrawn, not an
                // entry that another caller queued, even for the same work item.
                var info = workItems.FirstOrDefault(x => ReferenceEquals(x, entry));
                if (info != null)
                {
                    _ = workItems.Remove(info);
                    return true;
                }

                return false;
            }
        }

        public event EventHandler WorkItemQueued;
    }

}
