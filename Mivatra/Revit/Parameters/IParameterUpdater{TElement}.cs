/*
 * Exposes Element as TElement; covariance lets an updater for a derived element type serve as one
 * for a base type.
 */
using Autodesk.Revit.DB;

namespace Mivatra.Revit.Parameters
{
    internal interface IParameterUpdater<out TElement> : IParameterUpdater
        where TElement : Element
    {
        TElement Element { get; }
    }
}
