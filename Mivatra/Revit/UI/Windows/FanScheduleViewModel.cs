/*
 * Wraps a schedule for display. Header fields pass straight through to the schedule, and each fan
 * becomes a FanViewModel created once in the constructor by the factory, all sharing one context.
 * Dispose disposes every fan view model.
 */
using Mivatra.Collections.Generic;
using Mivatra.Collections.ObjectModel;
using Mivatra.Data;
using Mivatra.Windows.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Mivatra.Revit.UI.Windows
{
    public class FanScheduleViewModel : ViewModel, IFanScheduleViewModel, IDisposable
    {
        public FanScheduleViewModel(IMivatraSchedule schedule, IFanScheduleViewModelContext context, IFanViewModelFactory fanViewModelFactory)
        {
            Schedule = schedule ?? throw new ArgumentNullException(nameof(schedule));
            if (context is null) throw new ArgumentNullException(nameof(context));
            if (fanViewModelFactory is null) throw new ArgumentNullException(nameof(fanViewModelFactory));
            // Built once, in schedule.Fans order, so later changes to the schedule's fan list are
            // not reflected here.
            Fans = new ObservableCollectionEx<FanViewModel>((from x in schedule.Fans select fanViewModelFactory.CreateViewModel(x, context)).ToArray());
        }

        public string BuilderName => Schedule.BuilderName;

        public string ContractorName => Schedule.ContractorName;

        public ObservableCollectionEx<FanViewModel> Fans { get; }

        /// <summary>
        /// Each access through the interface returns a new ObservableCollection copy, so edits to
        /// it never reach Fans, and repeated reads give different instances.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        ObservableCollection<IFanViewModel> IFanScheduleViewModel.Fans =>
            new ObservableCollection<IFanViewModel>(Fans);

        public string ProjectName => Schedule.ProjectName;

        /// <summary>
        /// Parsed from the schedule's text with the current culture on every read. A null or
        /// unparseable value yields null instead of throwing.
        /// </summary>
        public DateTime? QuoteDate { 
            get 
            {
                if (DateTime.TryParse(Schedule.QuoteDate, out DateTime quoteDate)) 
                    return quoteDate;
                return null;
            }
        }

        public string QuoteNumber => Schedule.QuoteNumber;

        public string Revision => Schedule.Revision;

        public IMivatraSchedule Schedule { get; }

        public void Dispose()
        {
            Fans.ForEach(x => x.Dispose());
        }
    }
}
