/*
 * Creates a load-type work item from a fan, a family file and a type name.
 */
using Mivatra.Data;
using System.IO;

namespace Mivatra.Revit.Services
{
    public interface ILoadTypeIdleWorkItemFactory
    {
        ILoadTypeIdleWorkItem CreateWorkItem(IFanInfo fan, FileInfo family, string typeName);
    }
}
