/*
 * Revit command entry point, with manual transactions and regeneration, that hands the call to
 * App.Current.Execute with LoadFansCommandImpl as the implementation type.
 */
namespace Mivatra.Revit.UI.Commands
{
    using Autodesk.Revit.Attributes;
    using UI;

    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class LoadFansCommand : Autodesk.Revit.UI.IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(Autodesk.Revit.UI.ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            return App.Current.Execute<LoadFansCommandImpl>(commandData, ref message, elements);
        }
    }
}
