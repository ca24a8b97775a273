using System.Runtime.CompilerServices;
using Mivatra.ComponentModel;

namespace Mivatra.Windows.ViewModels
{
    /// <summary>
    /// Base of the view models. No property is validated, so IDataErrorInfo reports no errors.
    /// </summary>
    public abstract class ViewModel : NotifyPropertyChanged, IViewModel
    {
        public virtual string Error => null;

        public virtual string this[string columnName] => null;

        /// <summary>
        /// Raises PropertyChanged for the calling property when no name is given.
        /// </summary>
        protected new void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
        }
    }
}
