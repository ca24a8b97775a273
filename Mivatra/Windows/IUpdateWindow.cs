namespace Mivatra.Windows
{
    public interface IUpdateWindow : IWindow
    {
    }
}
