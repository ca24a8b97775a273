using System;
using Mivatra.Windows;

namespace Mivatra.Revit.UI.Windows
{
    /// <summary>
    /// Disposable, so the lifetime scope that resolved the window disposes it and its view model.
    /// </summary>
    public interface ILoadFansWindow : IWindow, IDisposable
    {
    }
}
