/*
 * Limits assembly resolution to names that some registered assembly references. Each entry maps a
 * dependent assembly's full name to the names it depends on, filled from its reference list or
 * added one at a time. While the validator is not disposed, every assembly loaded for execution
 * whose simple name is already allowed has its own references added, so the allowed set grows to
 * cover dependencies of dependencies. All access to the map takes a lock on the dictionary,
 * because assembly loads can be raised on any thread.
 */
namespace Mivatra.Revit.Services
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using Mivatra.Collections.Generic;

    internal class DependentAssemblyResolutionValidator : IAssemblyResolutionValidator, IDisposable
    {
        /// <summary>
        /// Keys are full names of dependent assemblies, compared ignoring case. The sets use
        /// AssemblyName's default equality, so equal names from separate objects are stored twice,
        /// which CanResolve ignores because it matches by name.
        /// </summary>
        private readonly Dictionary<string, HashSet<AssemblyName>> assemblyDependencies;

        public DependentAssemblyResolutionValidator()
        {
            assemblyDependencies = new Dictionary<string, HashSet<AssemblyName>>(System.StringComparer.InvariantCultureIgnoreCase);
            // The subscription lasts until Dispose, and until then it keeps this instance
            // reachable through the AppDomain.
            AppDomain.CurrentDomain.AssemblyLoad += OnAssemblyLoad;
        }

        public void Dispose()
        {
            AppDomain.CurrentDomain.AssemblyLoad -= OnAssemblyLoad;
        }

        /// <summary>
        /// Records every assembly the given one references, under its own full name, creating the
        /// entry if needed.
        /// </summary>
        public void AddDependenciesFor(Assembly assembly)
        {
            AssemblyName[] referencedAssemblies = assembly.GetReferencedAssemblies();
            AssemblyName assemblyName = assembly.GetName();
            lock (assemblyDependencies) GetDependenciesFor(assemblyName).AddRange(referencedAssemblies);
        }

        public void AddDependency(Assembly assembly, AssemblyName dependency)
        {
            AssemblyName assemblyName = assembly.GetName();
            lock (assemblyDependencies) GetDependenciesFor(assemblyName).Add(dependency);
        }

        public bool CanResolve(AssemblyName assemblyName)
        {
            // Compares simple names only and ignores version, culture and token. Each call scans
            // every registered set, under the lock that assembly loads on other threads take too.
            lock (assemblyDependencies) return assemblyDependencies.Values.SelectMany(x => x).Any(x => string.Equals(x.Name, assemblyName.Name, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Callers must already hold the lock on the dictionary.
        /// </summary>
        private HashSet<AssemblyName> GetDependenciesFor(AssemblyName assemblyName)
        {
            if (!assemblyDependencies.TryGetValue(assemblyName.FullName, out HashSet<AssemblyName> dependencies))
            {
                dependencies = new HashSet<AssemblyName>();
                assemblyDependencies.Add(assemblyName.FullName, dependencies);
            }

            return dependencies;
        }

        private void OnAssemblyLoad(object sender, AssemblyLoadEventArgs args)
        {
            Assembly assembly = args.LoadedAssembly;
            // Reflection-only loads are skipped, which includes the ones AssemblyResolver makes
            // while checking a candidate file.
            if (!assembly.ReflectionOnly && CanResolve(assembly.GetName()))
            {
                AddDependenciesFor(assembly);
            }
        }
    }

    /// <summary>
    /// Each method returns the same validator so registrations can be chained.
    /// </summary>
    internal static class DependentAssemblyResolutionValidatorExtensions
    {
        public static DependentAssemblyResolutionValidator WithDependenciesFor(this DependentAssemblyResolutionValidator validator, Assembly assembly)
        {
            validator.AddDependenciesFor(assembly);
            return validator;
        }

        public static DependentAssemblyResolutionValidator WithDependency(this DependentAssemblyResolutionValidator validator, Assembly assembly, string dependencyName)
        {
            // The string is parsed as an assembly display name, so "Foo" allows any assembly with
            // that simple name.
            return WithDependency(validator, assembly, new AssemblyName(dependencyName));
        }

        public static DependentAssemblyResolutionValidator WithDependency(this DependentAssemblyResolutionValidator validator, Assembly assembly, AssemblyName dependency)
        {
            validator.AddDependency(assembly, dependency);
            return validator;
        }
    }
}
