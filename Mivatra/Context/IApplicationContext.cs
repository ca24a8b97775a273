/*
 * A read-only description of the running application: its names, directories, config file and main
 * assembly.
 */
using System.Reflection;

namespace Mivatra.Context
{
    public interface IApplicationContext
    {
        string AppDataDirectory { get; }
        string ApplicationName { get; }
        string ApplicationTypeName { get; }
        string BaseDirectory { get; }
        string ConfigFileName { get; }
        Assembly MainAssembly { get; }
    }
}
