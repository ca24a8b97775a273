/*
 * The position, size and maximized state of a window, stored under a key. The nullable members can
 * be left unset, and IsModified flags changes.
 */
namespace Mivatra.Windows
{
    public interface IWindowLayoutInfo
    {
        string Key { get; }
        bool IsModified { get; set; }
        bool? IsMaximized { get; set; }
        double? Left { get; set; }
        double? Top { get; set; }
        double? Width { get; set; }
        double? Height { get; set; }
    }
}
