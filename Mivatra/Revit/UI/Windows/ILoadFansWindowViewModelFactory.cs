/*
 * Creates the load fans window view model bound to its window.
 */
namespace Mivatra.Revit.UI.Windows
{
    public interface ILoadFansWindowViewModelFactory
    {
        LoadFansWindowViewModel CreateViewModel(ILoadFansWindow window);
    }
}
