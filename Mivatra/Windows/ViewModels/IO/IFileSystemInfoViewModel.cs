/*
 * Base view model shape for file-system entries: names plus the underlying FileSystemInfo.
 */
using System.ComponentModel;
using System.IO;

namespace Mivatra.Windows.ViewModels.IO
{
    public interface IFileSystemInfoViewModel : IViewModel, INotifyPropertyChanged, IDataErrorInfo
    {
        string FullName { get; }

        FileSystemInfo Info { get; }

        string Name { get; }
    }
}
