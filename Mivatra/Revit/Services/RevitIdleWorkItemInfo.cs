/*
 * Pairs a required work item with its cancellation token, a slot for a result or exception, and an
 * AutoResetEvent that starts unsignaled so that a waiter blocks until the event is set. Dispose
 * releases only that event.
 */
using System;
using System.Threading;

namespace Mivatra.Revit.Services
{
    internal class RevitIdleWorkItemInfo : IRevitIdleWorkItemInfo, IDisposable
    {
        public RevitIdleWorkItemInfo(IRevitIdleWorkItem workItem, CancellationToken cancellationToken)
        {
            WorkItem = workItem ?? throw new ArgumentNullException(nameof(workItem));

            CancellationToken = cancellationToken;
            WaitHandle = new AutoResetEvent(false);
        }

        public void Dispose()
        {
            WaitHandle.Dispose();
        }

        public CancellationToken CancellationToken { get; }

        public Exception Exception { get; set; }

        public IRevitIdleWorkItem WorkItem { get; }

        public RevitIdleWorkItemResult Result { get; set; }

        public AutoResetEvent WaitHandle { get; }

        /// <summary>
        /// The interface exposes the event as the base WaitHandle type, so code holding the
        /// interface can wait on it but cannot call Set or Reset.
        /// </summary>
        WaitHandle IRevitIdleWorkItemInfo.WaitHandle
        {
            get { return WaitHandle; }
        }
    }
}
