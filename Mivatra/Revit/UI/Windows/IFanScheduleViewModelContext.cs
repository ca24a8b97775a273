namespace Mivatra.Revit.UI.Windows
{
    public interface IFanScheduleViewModelContext : IFanViewModelContext
    {
    }
}
