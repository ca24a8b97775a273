using Mivatra.Windows.ViewModels;
using System.ComponentModel;
using System.Windows.Input;

namespace Mivatra.Windows
{
    public interface IAboutWindowViewModel : IWindowViewModel,
                                             INotifyPropertyChanged,
                                             IDataErrorInfo
    {
        ICommand CloseCommand { get; }
        string Copyright { get; }
        string Description { get; }
        bool HasDescription { get; }
        IAboutInfo Info { get; }
        string ProductName { get; }
        /// <summary>
        /// Text form of the version, whereas IAboutInfo.Version is a System.Version.
        /// </summary>
        string Version { get; }
    }
}
