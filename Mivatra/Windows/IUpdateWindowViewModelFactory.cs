/*
 * Creates an update window view model bound to its window.
 */
namespace Mivatra.Windows
{
    public interface IUpdateWindowViewModelFactory
    {
        UpdateWindowViewModel CreateViewModel(IUpdateWindow window);
    }
}
