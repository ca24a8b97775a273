/*
 * Creates a typed ParameterUpdater for one element, connected to the given info and parameter
 * services.
 */
using Autodesk.Revit.DB;

namespace Mivatra.Revit.Parameters
{
    internal interface IParameterUpdaterFactory
    {
        ParameterUpdater<TElement> CreateUpdater<TElement>(TElement element, IParameterInfoService infoService, IParameterService parameterService) where TElement : Element;
    }
}
