/*
 * Creates one work item covering a set of type status updaters.
 */
using System.Collections.Generic;

namespace Mivatra.Revit.Services
{
    public interface IUpdateTypeStatusesIdleWorkItemFactory
    {
        IUpdateTypeStatusesIdleWorkItem CreateWorkItem(IEnumerable<ITypeStatusUpdater> statusUpdaters);
    }
}
