/*
 * Creates a ParameterService for one Revit Document using the given parameter info service.
 */
using Autodesk.Revit.DB;

namespace Mivatra.Revit.Parameters
{
    internal interface IParameterServiceFactory
    {
        ParameterService CreateParameterService(Document document, IParameterInfoService parameterInfoService);
    }
}
