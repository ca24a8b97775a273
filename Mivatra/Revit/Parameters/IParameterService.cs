/*
 * Binds a ParameterInfo to a Revit Category and reports success as a bool.
 */
using Autodesk.Revit.DB;

namespace Mivatra.Revit.Parameters
{
    internal interface IParameterService
    {
        bool CreateParameterBinding(ParameterInfo parameterInfo, Category category);
    }
}
