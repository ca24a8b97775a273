/*
 * A view model for one fan row: numeric values as nullables, child view models for the drawing and
 * type status, commands to load, cancel and open the folder, and loading flags.
 */
using Mivatra.Data;
using Mivatra.Windows.ViewModels;
using System;
using System.ComponentModel;
using System.Windows.Input;

namespace Mivatra.Revit.UI.Windows
{
    public interface IFanViewModel : IViewModel, INotifyPropertyChanged, IDataErrorInfo
    {
        ICommand CancelCommand { get; }
        string CatalogueNo { get; }
        /// <summary>
        /// Unlike the strings in IFanInfo, these values are typed and nullable, so each one can be
        /// null.
        /// </summary>
        Nullable<double> Current { get; }
        string Designation { get; }
        Nullable<int> Diameter { get; }
        IDrawingViewModel Drawing { get; }
        bool FamilyFileExists { get; }
        IFanInfo Fan { get; }
        bool HasFamily { get; }
        bool HasType { get; }
        bool IsLoadingType { get; }
        ICommand LoadTypeCommand { get; }
        string Location { get; }
        ICommand OpenFolderCommand { get; }
        Nullable<double> OutletdB { get; }
        Nullable<double> Power { get; }
        Nullable<double> Pressure { get; }
        Nullable<int> Quantity { get; }
        bool ShowOpenFolderCommand { get; }
        Nullable<int> Speed { get; }
        ITypeStatusViewModel Status { get; }
        Nullable<double> Volume { get; }
    }
}
