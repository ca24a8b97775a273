/*
 * Creates parameter updaters that share this factory's logger, so callers only supply the element
 * and the two parameter services.
 */
using Autodesk.Revit.DB;
using Mivatra.Logging;
using Mivatra.Logging.Serilog;
using Serilog;
using System;

namespace Mivatra.Revit.Parameters
{
    internal class ParameterUpdaterFactory : IParameterUpdaterFactory
    {
        private readonly ILogger logger;

        public ParameterUpdaterFactory(ILogger logger)
        {
            // The factory scopes the logger to itself, and each updater re-scopes the logger it
            // receives to its own type.
            this.logger = logger?.ForContextEx<ParameterUpdaterFactory>() ?? throw new ArgumentNullException(nameof(logger));
        }

        public ParameterUpdater<TElement> CreateUpdater<TElement>(TElement element, IParameterInfoService infoService, IParameterService parameterService) where TElement : Element
        {
            return new ParameterUpdater<TElement>(element, infoService, parameterService, logger);
        }
    }
}
