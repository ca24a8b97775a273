using System.Diagnostics;
using System.IO;
using System.Windows.Input;
using Mivatra.Windows.Input;

namespace Mivatra.Windows.ViewModels.IO
{
    public class DirectoryViewModel : ViewModel, IDirectoryViewModel
    {
        public DirectoryViewModel(DirectoryInfo info)
        {
            Info = info ?? throw new System.ArgumentNullException(nameof(info));
            OpenFolderCommand = new RelayCommand(OpenFolder);
        }

        public string FullName => Info.FullName;
        public DirectoryInfo Info { get; }
        FileSystemInfo IFileSystemInfoViewModel.Info => Info;
        public string Name => Info.Name;
        public ICommand OpenFolderCommand { get; }
        public IDirectoryViewModel Parent => Info.Parent is null ? null : new DirectoryViewModel(Info.Parent);

        private void OpenFolder()
        {
            using var _ = Process.Start("Explorer.exe", $"\"{FullName}\"");
        }
    }
}
