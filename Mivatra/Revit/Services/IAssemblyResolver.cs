/*
 * Resolves an assembly from its name given as a string.
 */
using System.Reflection;

namespace Mivatra.Revit.Services
{
    internal interface IAssemblyResolver
    {
        Assembly Resolve(string assemblyName);
    }
}
