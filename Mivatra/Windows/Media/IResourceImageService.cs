/*
 * Loads an image embedded as a resource in a named assembly, found by its path.
 */
using System.Windows.Media;

namespace Mivatra.Windows.Media
{
    public interface IResourceImageService
    {
        ImageSource LoadResourceImage(string assemblyName, string imagePath);
    }
}
