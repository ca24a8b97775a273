/*
 * Helpers that subscribe or unsubscribe a PropertyChanged handler. A null source is ignored, so
 * callers can pass an optional source without checking it first.
 */
using System.ComponentModel;

namespace Mivatra.ComponentModel
{
    public static class NotifyPropertyChangedExtensions
    {
        public static void AddPropertyChangedHandler(this INotifyPropertyChanged source, PropertyChangedEventHandler handler)
        {
            if (source != null)
                source.PropertyChanged += handler;
        }

        public static void RemovePropertyChangedHandler(this INotifyPropertyChanged source, PropertyChangedEventHandler handler)
        {
            if (source != null)
                source.PropertyChanged -= handler;
        }
    }
}
