/*
 * A unit of work that runs with the Revit UIApplication and a cancellation token.
 */
using Autodesk.Revit.UI;
using System.Threading;

namespace Mivatra.Revit.Services
{
    public interface IRevitIdleWorkItem
    {
        void Execute(UIApplication application, CancellationToken cancellationToken);
    }
}
