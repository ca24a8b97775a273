namespace Mivatra.Revit.Services
{
    public interface IUpdateTypeStatusesIdleWorkItem : IRevitIdleWorkItem
    {
    }
}
