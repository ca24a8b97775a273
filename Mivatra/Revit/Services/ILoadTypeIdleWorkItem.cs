/*
 * An idle work item that carries a fan, its family file and the type name to load.
 */
using Mivatra.Data;
using System.IO;

namespace Mivatra.Revit.Services
{
    public interface ILoadTypeIdleWorkItem : IRevitIdleWorkItem
    {
        FileInfo Family { get; }
        IFanInfo Fan { get; }
        string TypeName { get; }
    }
}
