using System.Diagnostics;
using System.IO;
using System.Windows.Input;
using Mivatra.Windows.Input;

namespace Mivatra.Windows.ViewModels.IO
{
    public class FileViewModel : ViewModel, IFileViewModel
    {
        public FileViewModel(FileInfo info)
        {
            Info = info ?? throw new System.ArgumentNullException(nameof(info));
            Directory = info.Directory is null ? null : new DirectoryViewModel(info.Directory);
            OpenFolderCommand = new RelayCommand(OpenFolder);
        }

        public IDirectoryViewModel Directory { get; }
        public string Extension => Info.Extension;
        public string FullName => Info.FullName;
        public FileInfo Info { get; }
        FileSystemInfo IFileSystemInfoViewModel.Info => Info;
        public string Name => Info.Name;
        public string NameWithoutExtension => Path.GetFileNameWithoutExtension(Info.Name);
        public ICommand OpenFolderCommand { get; }

        /// <summary>
        /// Opens the containing folder with this file selected.
        /// </summary>
        private void OpenFolder()
        {
            using var _ = Process.Start("Explorer.exe", $"/select,\"{FullName}\"");
        }
    }
}
