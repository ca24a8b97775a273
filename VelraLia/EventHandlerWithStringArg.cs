using Autodesk.Revit.UI;

namespace VelraLia
{
    /// <summary>
    /// Shows the string it is raised with in a Revit dialog.
    /// </summary>
    public class EventHandlerWithStringArg : RevitEventWrapper<string>
    {
        public override void Execute(UIApplication app, string args)
        {
            TaskDialog.Show("VelraLia", args);
        }
    }
}
