/*
 * Runs an action only when a PropertyChanged event names the given property.
 */
using System;

namespace Mivatra.ComponentModel
{
    public static class PropertyChangedEventArgsExtensions
    {
        public static void For(this global::System.ComponentModel.PropertyChangedEventArgs args, string propertyName, Action action)
        {
            // This check comes before the name comparison, so a null action throws even when the
            // event is for another property.
            if (action is null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            if (args.PropertyName == propertyName)
            {
                action.Invoke();
            }
        }
    }
}
