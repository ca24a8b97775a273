/*
 * Builds a FanScheduleViewModel for a schedule within the given context.
 */
using Mivatra.Data;

namespace Mivatra.Revit.UI.Windows
{
    public interface IFanScheduleViewModelFactory
    {
        FanScheduleViewModel CreateViewModel(IMivatraSchedule schedule, IFanScheduleViewModelContext context);
    }
}
