using System.Reflection;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;

namespace VelraLia
{
    /// <summary>
    /// Adds the Fan Items button to Revit's ribbon and keeps the last project shown, so a window
    /// opened again in the same Revit session shows it.
    /// </summary>
    [Regeneration(RegenerationOption.Manual)]
    public class RevitExternalApplication : IExternalApplication
    {
        public static FanProject objFanProjectData;

        public Result OnStartup(UIControlledApplication application)
        {
            var panel = application.CreateRibbonPanel("VelraLia");
            var button = (PushButton)panel.AddItem(new PushButtonData(typeof(FanItemsCommand).FullName, "Fan Items", Assembly.GetExecutingAssembly().Location, typeof(FanItemsCommand).FullName));
            button.ToolTip = "Load fan types from a .fanx fan schedule";
            return Result.Succeeded;
        }

        public Result OnShutdown(UIControlledApplication application)
        {
            return Result.Succeeded;
        }
    }
}
