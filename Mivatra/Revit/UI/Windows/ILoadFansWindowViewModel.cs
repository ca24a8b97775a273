/*
 * A view model for the load fans window: the chosen file, the schedule, a state value, and
 * commands to open, refresh, reload, load all, cancel, check for updates, give feedback and show
 * about.
 */
using Mivatra.Windows.ViewModels;
using Mivatra.Windows.ViewModels.IO;
using System.ComponentModel;
using System.Windows.Input;

namespace Mivatra.Revit.UI.Windows
{
    public interface ILoadFansWindowViewModel : IWindowViewModel,
                                                INotifyPropertyChanged,
                                                IDataErrorInfo
    {
        ICommand AboutCommand { get; }
        ICommand CancelCommand { get; }
        ICommand CheckForUpdatesCommand { get; }
        ICommand FeedbackCommand { get; }
        IFileViewModel File { get; }
        ICommand OpenFileCommand { get; }
        ICommand RefreshCommand { get; }
        ICommand ReloadCommand { get; }
        IFanScheduleViewModel Schedule { get; }
        /// <summary>
        /// Takes values from LoadFansWindowState: Default, Loading, Refreshing, Loaded, canceled or
        /// failed.
        /// </summary>
        LoadFansWindowState State { get; }
        ICommand LoadAllCommand { get; }
    }
}
