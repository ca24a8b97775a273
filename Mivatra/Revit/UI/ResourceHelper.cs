/*
 * Builds a pack URI to Windows/Resources.xaml inside this assembly, using the assembly's simple
 * name, and returns a ResourceDictionary loaded from that URI.
 */
using System;
using System.Reflection;
using System.Windows;

namespace Mivatra.Revit.UI
{
    internal class ResourceHelper
    {
        internal static ResourceDictionary LoadWindowResources()
        {
            var executingAssembly = Assembly.GetExecutingAssembly();
            var uri = new Uri($"/{executingAssembly.GetName().Name};component/Windows/Resources.xaml", UriKind.RelativeOrAbsolute);
            
            return new ResourceDictionary { Source = uri };
        }
    }
}
