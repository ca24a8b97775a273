/*
 * A view model for the update check window: its state, status text, whether an update exists, and
 * commands to get the update, retry, cancel or close.
 */
using Mivatra.Windows.ViewModels;
using System.ComponentModel;
using System.Windows.Input;

namespace Mivatra.Windows
{
    public interface IUpdateWindowViewModel : IWindowViewModel,
                                              INotifyPropertyChanged,
                                              IDataErrorInfo
    {
        ICommand CancelCommand { get; }
        ICommand CloseCommand { get; }
        ICommand GetUpdateCommand { get; }
        bool IsUpdateAvailable { get; }
        ICommand RetryCommand { get; }
        /// <summary>
        /// States go from Default through Checking to completed, canceled or failed.
        /// </summary>
        UpdateWindowState State { get; }
        string StatusMessage { get; }
    }
}
