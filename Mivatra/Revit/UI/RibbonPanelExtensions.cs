/*
 * Adds a push button to a Revit ribbon panel for an external command type. The type's full name
 * serves as both the button's internal name and the class Revit instantiates from that type's
 * assembly file.
 */
using Autodesk.Revit.UI;
using Mivatra.Revit.UI.Commands;

namespace Mivatra.Revit.UI
{
    static class RibbonPanelExtensions
    {
        public static PushButton AddButton<TCommand>(this RibbonPanel panel, string text, string toolTip, ContextualHelpType contextualHelpType = ContextualHelpType.None, string contextualHelpPath = null)
            where TCommand : IExternalCommand
        {
            var type = typeof(TCommand);
            var pushButtonData = new PushButtonData(type.FullName, text, type.Assembly.Location, type.FullName);

            // Contextual help is attached only when a help type other than None is given together
            // with a non-blank path.
            if (contextualHelpType != ContextualHelpType.None && !contextualHelpPath.IsNullOrWhiteSpace())
            {
                var contextualHelp = new ContextualHelp(contextualHelpType, contextualHelpPath);
                pushButtonData.SetContextualHelp(contextualHelp);
            }
            var button = (PushButton)panel.AddItem(pushButtonData);
            button.ToolTip = toolTip;
            // If the command type also implements IExternalCommandAvailability, the same class
            // becomes the availability class that Revit queries to enable or disable the button.
            if (typeof(IExternalCommandAvailability).IsAssignableFrom(type))
                button.AvailabilityClassName = type.FullName;
            return button;
        }
    }
}
