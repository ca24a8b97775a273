/*
 * A view model for a drawing that exposes its family name, path and type name, with change and
 * error notification.
 */
using Mivatra.Windows.ViewModels;
using System.ComponentModel;

namespace Mivatra.Revit.UI.Windows
{
    public interface IDrawingViewModel : IViewModel, INotifyPropertyChanged, IDataErrorInfo
    {
        string FamilyName { get; }
        string Path { get; }
        string TypeName { get; }
    }
}
