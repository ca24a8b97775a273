/*
 * Base class for objects that report property changes. Both protected OnPropertyChanged overloads
 * wrap the name in PropertyChangedEventArgs and pass it to the private overload, which raises
 * PropertyChanged to current subscribers. The VerifyPropertyName methods are marked
 * Conditional("DEBUG"), so calls to them only run in builds that define DEBUG.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Mivatra.ComponentModel
{
    public abstract class NotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void OnPropertyChanged<T>(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        private void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // The null-conditional call reads the delegate once, so raising the event with no
            // subscribers does nothing instead of throwing.
            PropertyChanged?.Invoke(this, e);
        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
        }

        [Conditional("DEBUG"), DebuggerStepThrough]
        public void VerifyPropertyName(Type type, string propertyName)
        {
            VerifyPropertyNameInternal(type, propertyName, true);
        }

        [Conditional("DEBUG"), DebuggerStepThrough]
        public void VerifyPropertyName<T>(string propertyName)
        {
            VerifyPropertyNameInternal(typeof(T), propertyName, false);
        }

        /// <summary>
        /// Throws ArgumentException in two cases: when type has no public property with exactly
        /// this name (the match is case-sensitive), or when verifyTypeAssignable is set and this
        /// instance cannot be assigned to type. The generic VerifyPropertyName passes false, so it
        /// checks the name alone.
        /// </summary>
        [Conditional("DEBUG"), DebuggerStepThrough]
        private void VerifyPropertyNameInternal(Type type, string propertyName, bool verifyTypeAssignable)
        {
            if ((verifyTypeAssignable && !type.IsAssignableFrom(GetType())) ||
                type.GetProperties().All(x => x.Name != propertyName))
                throw new ArgumentException($"Property \"{propertyName}\" not found", nameof(propertyName));
        }
    }
}
