using System;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Mivatra.Revit.Services;

namespace Tests
{
    /// <summary>Revit's side: an open document, and idle passes as App's Idling handler runs them.</summary>
    static class TestRevit
    {
        public static UIApplication NewUIApplication()
        {
            var application = new Application();
            return new UIApplication(application, new UIDocument(new Document(application)));
        }

        /// <summary>Idle passes until the task ends; each pass runs the queued work items.</summary>
        public static void Idle(this IRevitIdleWorker worker, UIApplication application, Task task)
        {
            while (!task.IsCompleted)
            {
                if (worker.IsWorkItemPending) worker.ProcessPendingWorkItems(application);
                Thread.Sleep(5);
            }
            task.GetAwaiter().GetResult();
        }

        /// <summary>Runs the action in a committed transaction, as a model change outside the add-in.</summary>
        public static void Change(this Document document, Action action)
        {
            using (var transaction = new Transaction(document))
            {
                transaction.Start("Test");
                action();
                transaction.Commit();
            }
        }
    }

    class WorkItem : IRevitIdleWorkItem
    {
        readonly Action<UIApplication> action;
        public WorkItem(Action<UIApplication> action) => this.action = action;
        public void Execute(UIApplication application, CancellationToken cancellationToken) => action(application);
    }
}
