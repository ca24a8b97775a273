/*
 * A context shared by fan view models: whether loading a type is allowed right now, and a callback
 * for load failures.
 */
using System;
using System.ComponentModel;

namespace Mivatra.Revit.UI.Windows
{
    public interface IFanViewModelContext : INotifyPropertyChanged
    {
        bool CanLoadFanType { get; }

        void OnLoadTypeFailed(string typeName, string designation, Exception ex);
    }
}
