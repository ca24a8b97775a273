/*
 * Shows a type's load status. IsLoaded and PlacedInstanceCount are nullable, matching the
 * invalidate and clear operations of ITypeStatusUpdater.
 */
using Mivatra.Windows.ViewModels;
using System;
using System.ComponentModel;

namespace Mivatra.Revit.UI.Windows
{
    public interface ITypeStatusViewModel : IViewModel, INotifyPropertyChanged, IDataErrorInfo
    {
        string FamilyName { get; }
        Nullable<bool> IsLoaded { get; }
        Nullable<int> PlacedInstanceCount { get; }
        string TypeName { get; }
    }
}
