/*
 * Work items for Revit: ProcessWorkItemAsync returns a task, WorkItemQueued signals new work, and
 * ProcessPendingWorkItems takes the UIApplication to run queued items.
 */
using Autodesk.Revit.UI;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Mivatra.Revit.Services
{
    public interface IRevitIdleWorker
    {
        bool IsWorkItemPending { get; }

        void ProcessPendingWorkItems(UIApplication application);

        Task ProcessWorkItemAsync(IRevitIdleWorkItem workItem, CancellationToken cancellationToken);

        event EventHandler WorkItemQueued;
    }
}
