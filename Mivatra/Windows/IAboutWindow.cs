namespace Mivatra.Windows
{
    public interface IAboutWindow : IWindow
    {
    }
}
