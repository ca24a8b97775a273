using System;
using System.IO;
using System.Reflection;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Mivatra.Windows.Media
{
    public class ResourceImageService : IResourceImageService
    {
        public Uri GetResourceImageUri(string imagePath)
        {
            // The path must already be an absolute URI; a relative string makes the Uri
            // constructor throw UriFormatException.
            return new Uri(imagePath);
        }

        public Uri GetResourceImageUri(Assembly assembly, string imagePath)
        {
            // GetName().Name is the simple assembly name, without version or culture.
            return GetResourceImageUri(assembly.GetName().Name, imagePath);
        }

        public Uri GetResourceImageUri(string assemblyName, string imagePath)
        {
            return new Uri($"pack://application:,,,/{assemblyName};component/{imagePath}");
        }

        public ImageSource LoadResourceIcon(string iconPath)
        {
            var iconUri = GetResourceImageUri(iconPath);

            return LoadResourceIcon(iconUri);
        }

        public ImageSource LoadResourceIcon(Assembly assembly, string iconPath)
        {
            var iconUri = GetResourceImageUri(assembly, iconPath);

            return LoadResourceIcon(iconUri);
        }

        public ImageSource LoadResourceIcon(string assemblyName, string iconPath)
        {
            var iconUri = GetResourceImageUri(assemblyName, iconPath);

            return LoadResourceIcon(iconUri);
        }

        public ImageSource LoadResourceIcon(Uri iconUri)
        {
            return BitmapFrame.Create(iconUri);
        }

        public ImageSource LoadResourceImage(string imagePath)
        {
            var imageUri = GetResourceImageUri(imagePath);

            return LoadResourceImage(imageUri);
        }

        public ImageSource LoadResourceImage(Assembly assembly, string imagePath)
        {
            var imageUri = GetResourceImageUri(assembly, imagePath);

            return LoadResourceImage(imageUri);
        }

        public ImageSource LoadResourceImage(string assemblyName, string imagePath)
        {
            var imageUri = GetResourceImageUri(assemblyName, imagePath);

            return LoadResourceImage(imageUri);
        }

        public ImageSource LoadResourceImage(Uri imageUri)
        {
            // A decode size of 0 leaves that dimension unset, so the image decodes at its natural
            // size.
            return LoadResourceImage(imageUri, 0, 0);
        }

        public ImageSource LoadResourceImage(string imagePath, int decodeWidth, int decodeHeight)
        {
            var imageUri = GetResourceImageUri(imagePath);

            return LoadResourceImage(imageUri, decodeWidth, decodeHeight);
        }

        public ImageSource LoadResourceImage(Assembly assembly, string imagePath, int decodeWidth, int decodeHeight)
        {
            var imageUri = GetResourceImageUri(assembly, imagePath);

            return LoadResourceImage(imageUri, decodeWidth, decodeHeight);
        }

        public ImageSource LoadResourceImage(string assemblyName, string imagePath, int decodeWidth, int decodeHeight)
        {
            var imageUri = GetResourceImageUri(assemblyName, imagePath);

            return LoadResourceImage(imageUri, decodeWidth, decodeHeight);
        }

        private ImageSource PngImageSource(string embeddedPath)
        {
            var execAssembly = Assembly.GetExecutingAssembly();

            const string path = "SOLVEMEX.Revit";
            // The resource name is the prefix joined to embeddedPath with no separator, so
            // embeddedPath must supply its own leading separator.
            using (var stream = execAssembly.GetManifestResourceStream(path + embeddedPath))
            {
                var src = new PngBitmapDecoder(stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default);
                return src.Frames[0];
            }
        }

        public ImageSource LoadResourceImage(Uri imageUri, int decodeWidth, int decodeHeight)
        {
            var imageSource = new BitmapImage();
            // DecodePixel and UriSource must be set between BeginInit and EndInit. EndInit starts
            // the load using those values.
            imageSource.BeginInit();
            // If only one of width or height is nonzero, WPF scales the other to keep the aspect
            // ratio.
            imageSource.DecodePixelWidth = decodeWidth;
            imageSource.DecodePixelHeight = decodeHeight;
            imageSource.UriSource = imageUri;
            imageSource.EndInit();
            return imageSource;
        }
    }
}
