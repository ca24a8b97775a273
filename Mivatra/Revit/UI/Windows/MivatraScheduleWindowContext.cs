/*
 * Holds the file name of a displayed schedule and raises PropertyChanged for FileName only when a
 * new value differs by ordinal string comparison.
 */
using Mivatra.ComponentModel;

namespace Mivatra.Revit.UI.Windows
{
    public class MivatraScheduleWindowContext : NotifyPropertyChanged, IMivatraScheduleWindowContext
    {
        private string fileName;

        public string FileName
        {
            get => fileName;
            set
            {
                if (value != fileName)
                {
                    fileName = value;
                    OnPropertyChanged(nameof(FileName));
                }
            }
        }
    }
}
