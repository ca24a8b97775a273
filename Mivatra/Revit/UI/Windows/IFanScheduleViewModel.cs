/*
 * A view model for a whole schedule: the header fields, an observable list of fan view models, and
 * the source IMivatraSchedule.
 */
using Mivatra.Data;
using Mivatra.Windows.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Mivatra.Revit.UI.Windows
{
    public interface IFanScheduleViewModel : IViewModel, INotifyPropertyChanged, IDataErrorInfo
    {
        string BuilderName { get; }
        string ContractorName { get; }
        ObservableCollection<IFanViewModel> Fans { get; }
        string ProjectName { get; }
        /// <summary>
        /// Typed as a nullable date, whereas the schedule's QuoteDate is text.
        /// </summary>
        Nullable<DateTime> QuoteDate { get; }
        string QuoteNumber { get; }
        string Revision { get; }
        IMivatraSchedule Schedule { get; }
    }
}
