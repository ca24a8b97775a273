/*
 * Specializes the file-system view model for folders, redeclaring Info as DirectoryInfo and adding
 * a Parent and command.
 */
using System.ComponentModel;
using System.IO;
using System.Windows.Input;

namespace Mivatra.Windows.ViewModels.IO
{
    public interface IDirectoryViewModel : IFileSystemInfoViewModel, IViewModel, INotifyPropertyChanged, IDataErrorInfo
    {
        DirectoryInfo Info { get; }

        ICommand OpenFolderCommand { get; }

        IDirectoryViewModel Parent { get; }
    }
}
