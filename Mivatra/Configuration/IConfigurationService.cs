/*
 * Opens an IConfiguration from a user level, a file name or an assembly.
 */
using System.Configuration;
using System.Reflection;

namespace Mivatra.Configuration
{
    public interface IConfigurationService
    {
        IConfiguration OpenConfiguration(ConfigurationUserLevel userLevel);

        IConfiguration OpenConfiguration(string fileName);

        IConfiguration OpenConfiguration(Assembly assembly);
    }
}
