/*
 * File view model: redeclares Info as FileInfo and adds extension strings, a containing-directory
 * view model and an open-folder command.
 */
using System.ComponentModel;
using System.IO;
using System.Windows.Input;

namespace Mivatra.Windows.ViewModels.IO
{
    public interface IFileViewModel : IFileSystemInfoViewModel, IViewModel, INotifyPropertyChanged, IDataErrorInfo
    {
        IDirectoryViewModel Directory { get; }

        string Extension { get; }

        FileInfo Info { get; }

        string NameWithoutExtension { get; }

        ICommand OpenFolderCommand { get; }
    }
}
