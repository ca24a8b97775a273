/*
 * Creates a FanViewModel for one fan within a shared context.
 */
using Mivatra.Data;

namespace Mivatra.Revit.UI.Windows
{
    public interface IFanViewModelFactory
    {
        FanViewModel CreateViewModel(IFanInfo fan, IFanViewModelContext context);
    }
}
