/*
 * Creates FanScheduleViewModel instances and passes along the single fan view model factory
 * received at construction, so every schedule view model builds its fan rows the same way.
 */
using Mivatra.Data;
using System;

namespace Mivatra.Revit.UI.Windows
{
    public class FanScheduleViewModelFactory : IFanScheduleViewModelFactory
    {
        private readonly IFanViewModelFactory fanViewModelFactory;

        public FanScheduleViewModelFactory(IFanViewModelFactory fanViewModelFactory)
        {
            this.fanViewModelFactory = fanViewModelFactory ?? throw new ArgumentNullException(nameof(fanViewModelFactory));
        }

        public FanScheduleViewModel CreateViewModel(IMivatraSchedule schedule, IFanScheduleViewModelContext context)
        {
            return new FanScheduleViewModel(schedule, context, fanViewModelFactory);
        }
    }
}
