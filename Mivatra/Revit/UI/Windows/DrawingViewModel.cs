/*
 * Plain view model holding a drawing's family name, type name and file path, with setters that
 * raise no change notification.
 */
using Mivatra.Windows.ViewModels;

namespace Mivatra.Revit.UI.Windows
{
    public class DrawingViewModel : ViewModel, IDrawingViewModel
    {
        public string FamilyName { get; set; }

        public string Path { get; set; }

        public string TypeName { get; set; }
    }
}
