/*
 * Loads PNG or JPEG images embedded in this assembly and decodes the first frame into a WPF
 * ImageSource, which the ribbon button icons use.
 */
using System.IO;
using System.Reflection;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Mivatra.Revit.UI;

internal class ImageHelper
{
    /// <summary>
    /// embeddedPath is the resource name under the Resources folder, e.g. "Mivatra-Logo-16.png";
    /// only the first frame is used.
    /// </summary>
    internal static ImageSource PngImageSource(string embeddedPath)
    {
        return BaseImageSource(embeddedPath, stream => new PngBitmapDecoder(stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default).Frames[0]);
    }

    internal static ImageSource JpgImageSource(string embeddedPath)
    {
        return BaseImageSource(embeddedPath, stream => new JpegBitmapDecoder(stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default).Frames[0]);
    }

    /// <summary>
    /// Callers pass only the file name, and the resource namespace prefix is added here. The
    /// decoder function runs inside the using block, while the stream is still open.
    /// </summary>
    private static ImageSource BaseImageSource(string embeddedPath, System.Func<Stream, ImageSource> imageFunc)
    {
        var executingAssembly = Assembly.GetExecutingAssembly();
        string resourceName = "Mivatra.Revit.Resources." + embeddedPath;
        using (Stream stream = executingAssembly.GetManifestResourceStream(resourceName))
        {
            return imageFunc(stream);
        }
    }
}
