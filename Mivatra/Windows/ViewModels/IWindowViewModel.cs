/*
 * Lets a window's view model receive lifecycle events; OnClosing gets CancelEventArgs, whose
 * Cancel flag it can set.
 */
using System.ComponentModel;

namespace Mivatra.Windows.ViewModels
{
    public interface IWindowViewModel : IViewModel, INotifyPropertyChanged, IDataErrorInfo
    {
        void OnActivated();

        void OnClosed();

        void OnClosing(CancelEventArgs args);

        void OnContentRendered();

        void OnDeactivated();
    }
}
