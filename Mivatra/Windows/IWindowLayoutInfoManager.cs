/*
 * Loads stored window layouts, returns one by key, and saves changes.
 */
namespace Mivatra.Windows
{
    public interface IWindowLayoutInfoManager
    {
        IWindowLayoutInfo GetLayoutInfo(string key);
        void LoadWindowLayouts();
        void SaveChanges();
    }
}
