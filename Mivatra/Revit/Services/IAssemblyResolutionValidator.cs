/*
 * Reports whether an assembly name can be resolved.
 */
using System.Reflection;

namespace Mivatra.Revit.Services
{
    internal interface IAssemblyResolutionValidator
    {
        bool CanResolve(AssemblyName assemblyName);
    }
}
