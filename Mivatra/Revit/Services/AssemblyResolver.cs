/*
 * Finds and loads assemblies for a resolve request from the folder of a base assembly, returning
 * null when it cannot. Resolve first answers with the base assembly itself, then asks an optional
 * validator whether the name may be resolved, then tries "<simple name>.dll" and "<simple
 * name>.exe" in that folder through TryResolve. TryResolve checks any version, culture and public
 * key token named in the request against the file's metadata from a reflection-only load, and only
 * then loads the file for execution. Without a validator, any name is allowed through to the file
 * lookup.
 */
namespace Mivatra.Revit.Services
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using Mivatra.Logging.Serilog;
    using Serilog;

    internal class AssemblyResolver : IAssemblyResolver
    {
        /// <summary>
        /// The assembly whose folder is searched, and which is returned directly when it is the one
        /// requested.
        /// </summary>
        private readonly Assembly baseAssembly;
        private readonly ILogger logger;
        /// <summary>
        /// Null when the two-argument constructor is used, which lets CanResolve allow every name.
        /// </summary>
        private readonly IAssemblyResolutionValidator validator;
        /// <summary>
        /// The folder is computed on the first file lookup, not in the constructor.
        /// </summary>
        private readonly Lazy<string> baseAssemblyDirectory;

        public AssemblyResolver(Assembly baseAssembly, ILogger logger)
        {
            this.baseAssembly = baseAssembly ?? throw new ArgumentNullException(nameof(baseAssembly));
            this.logger = logger.ForContextEx<AssemblyResolver>() ?? throw new ArgumentNullException(nameof(logger));
            baseAssemblyDirectory = new Lazy<string>(() => Path.GetDirectoryName(baseAssembly.Location));
        }

        public AssemblyResolver(Assembly baseAssembly, ILogger logger, IAssemblyResolutionValidator validator) : this(baseAssembly, logger)
        {
            this.validator = validator ?? throw new ArgumentNullException(nameof(validator));
        }

        private bool CanResolve(AssemblyName assemblyName)
        {
            return validator == null || validator.CanResolve(assemblyName);
        }

        public Assembly Resolve(string assemblyName)
        {
            logger.Verbose("Attempting to resolve assembly - Name: {AssemblyName}", assemblyName);

            AssemblyName baseAssemblyName = baseAssembly.GetName();
            // Matching either the simple or the full name, ignoring case, returns the already
            // loaded base assembly and skips the validator and the file lookup.
            if (assemblyName.Equals(baseAssemblyName.Name, StringComparison.OrdinalIgnoreCase) ||
                assemblyName.Equals(baseAssemblyName.FullName, StringComparison.OrdinalIgnoreCase))
            {
                logger.Debug("Resolved base assembly - Requested Assembly Name: {AssemblyName}", assemblyName);
                return baseAssembly;
            }

            var requestedAssemblyName = new AssemblyName(assemblyName);
            if (!CanResolve(requestedAssemblyName))
            {
                logger.Debug("Cannot resolve Assembly - Requested Assembly Name: {AssemblyName}", assemblyName);
                return null;
            }

            // Any of these stays null when the request omits it, and TryResolve then does not
            // check that part.
            Version requestedVersion = requestedAssemblyName.Version;
            System.Globalization.CultureInfo requestedCulture = requestedAssemblyName.CultureInfo;
            byte[] requestedPublicKeyToken = requestedAssemblyName.GetPublicKeyToken();

            // The .dll file is tried before the .exe file. A failed check or load on one still
            // lets the other be tried.
            foreach (string extension in new[] { "dll", "exe" })
            {
                string fileName = Path.Combine(baseAssemblyDirectory.Value, requestedAssemblyName.Name + "." + extension);
                // On a false result the out value is not used, so a rejected file never leaves
                // this method.
                if (TryResolve(fileName, requestedVersion, requestedCulture, requestedPublicKeyToken, out Assembly resolvedAssembly))
                {
                    logger.Debug("Resolved assembly - Requested Assembly Name: {AssemblyName}, Resolved Assembly: {ResolvedAssembly}, File: {ResolvedAssemblyFileName}",
                        assemblyName,
                        resolvedAssembly.GetName().FullName,
                        fileName);

                    return resolvedAssembly;
                }
            }

            logger.Verbose("Assembly could not be resolved - Name: {AssemblyName}", assemblyName);
            return null;
        }

        private bool TryResolve(string fileName, Version version, System.Globalization.CultureInfo culture, byte[] publicKeyToken, out Assembly assembly)
        {
            if (!File.Exists(fileName))
            {
                assembly = null;

                return false;
            }

            // For a bare simple name such as "Foo", all three are null and the file is loaded
            // without any metadata check.
            if (version != null || culture != null || publicKeyToken != null)
            {
                logger.Debug("Loading assembly into reflection-only context - File: {AssemblyFileName}", fileName);

                try
                {
                    // A reflection-only load reads the file's identity without loading it for
                    // execution, so a mismatching file is rejected before it can run.
                    assembly = Assembly.ReflectionOnlyLoadFrom(fileName);
                }
                catch (Exception ex)
                {
                    logger.Debug(ex, "Failed to load assembly into reflection-only context - File: {AssemblyFileName}", fileName);

                    assembly = null;

                    return false;
                }

                AssemblyName resolvedAssemblyName = assembly.GetName();

                if (version != null && resolvedAssemblyName.Version != version)
                {
                    logger.Debug("Assembly Version does not match requested Version - File: {AssemblyFileName}, Version: {Version}, Requested Version: {RequestedVersion}",
                        fileName,
                        resolvedAssemblyName.Version,
                        version);

                    return false;
                }

                if (culture != null && !culture.Equals(resolvedAssemblyName.CultureInfo))
                {
                    logger.Debug("Assembly Culture does not match requested Culture - File: {AssemblyFileName}, Culture: {Culture}, Requested Culture: {RequestedCulture}",
                        fileName,
                        resolvedAssemblyName.CultureInfo?.Name,
                        culture.Name);

                    return false;
                }

                if (publicKeyToken != null)
                {
                    byte[] resolvedAssemblyPublicKeyToken = resolvedAssemblyName.GetPublicKeyToken();
                    // The token has to match byte for byte, and a file with no token is rejected
                    // whenever the request gives one.
                    if (resolvedAssemblyPublicKeyToken == null || !resolvedAssemblyPublicKeyToken.SequenceEqual(publicKeyToken))
                    {
                        logger.Debug("Assembly PublicKeyToken does not match requested PublicKeyToken - File: {AssemblyFileName}, PublicKeyToken: {PublicKeyToken}, Requested PublicKeyToken: {RequestedPublicKeyToken}",
                            fileName,
                            BitConverter.ToString(resolvedAssemblyPublicKeyToken ?? new byte[0]).Replace("-", "").ToLower(),
                            BitConverter.ToString(publicKeyToken).Replace("-", "").ToLower());

                        return false;
                    }
                }
            }

            logger.Debug("Loading assembly - File: {AssemblyFileName}", fileName);

            try
            {
                assembly = Assembly.LoadFrom(fileName);
                return true;
            }
            catch (Exception e)
            {
                logger.Debug(e, "Failed to load assembly - File: {AssemblyFileName}", fileName);

                assembly = null;

                return false;
            }
        }
    }
}
