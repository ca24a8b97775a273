/*
 * Builds a ParameterService for one Revit document, passing along its own logger, which is scoped
 * to the factory's context.
 */
using System;
using Autodesk.Revit.DB;
using Mivatra.Logging.Serilog;
using Serilog;

namespace Mivatra.Revit.Parameters
{
    internal class ParameterServiceFactory : IParameterServiceFactory
    {
        private readonly ILogger logger;

        public ParameterServiceFactory(ILogger logger)
        {
            this.logger = logger?.ForContextEx<ParameterServiceFactory>() ?? throw new ArgumentNullException(nameof(logger));
        }

        /// <summary>
        /// Wires the service to this document's ParameterBindings and Application; the caller owns
        /// the result and must dispose it to restore the shared parameter filename.
        /// </summary>
        public ParameterService CreateParameterService(Document document, IParameterInfoService parameterInfoService)
        {
            return new ParameterService(document.ParameterBindings, document.Application, parameterInfoService, logger);
        }
    }
}
