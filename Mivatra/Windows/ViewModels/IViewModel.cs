using System.ComponentModel;

namespace Mivatra.Windows.ViewModels
{
    /// <summary>
    /// Marks a view model: it notifies property changes and reports validation errors to bindings.
    /// </summary>
    public interface IViewModel : INotifyPropertyChanged, IDataErrorInfo
    {
    }
}
