/*
 * A command body with the signature of Revit's IExternalCommand.Execute, including the ref
 * message.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Mivatra.Revit.UI.Commands
{
    public interface IExternalCommandImpl
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }
}
