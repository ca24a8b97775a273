/*
 * Configuration access that returns typed ConfigurationSection instances by type or by name, and
 * writes changes back with Save.
 */
using System;
using System.Configuration;

namespace Mivatra.Configuration
{
    public interface IConfiguration
    {
        T GetSection<T>()
            where T : ConfigurationSection;

        T GetSection<T>(Func<T> defaultFunc)
            where T : ConfigurationSection;

        T GetSection<T>(string name)
            where T : ConfigurationSection;

        T GetSection<T>(string name, Func<T> defaultFunc)
            where T : ConfigurationSection;

        void Save();
    }
}
