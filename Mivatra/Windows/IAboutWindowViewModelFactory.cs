/*
 * Creates an about window view model bound to its window.
 */
namespace Mivatra.Windows
{
    public interface IAboutWindowViewModelFactory
    {
        AboutWindowViewModel CreateViewModel(IAboutWindow window);
    }
}
