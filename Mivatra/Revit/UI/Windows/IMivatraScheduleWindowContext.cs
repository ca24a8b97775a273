/*
 * Holds the schedule file name and notifies through INotifyPropertyChanged.
 */
using System.ComponentModel;

namespace Mivatra.Revit.UI.Windows
{
    public interface IMivatraScheduleWindowContext : INotifyPropertyChanged
    {
        string FileName { get; set; }
    }
}
