/*
 * Builds UpdateTypeStatusesIdleWorkItem objects, passing each the supplied updaters and this
 * factory's logger, on which the work item calls ForContextEx again with its own type.
 */
using System;
using System.Collections.Generic;
using Mivatra.Logging.Serilog;
using Serilog;

namespace Mivatra.Revit.Services
{
    public class UpdateTypeStatusesIdleWorkItemFactory : IUpdateTypeStatusesIdleWorkItemFactory
    {
        private readonly ILogger logger;

        public UpdateTypeStatusesIdleWorkItemFactory(ILogger logger)
        {
            this.logger = logger?.ForContextEx<UpdateTypeStatusesIdleWorkItemFactory>() ?? throw new ArgumentNullException(nameof(logger));
        }

        public IUpdateTypeStatusesIdleWorkItem CreateWorkItem(IEnumerable<ITypeStatusUpdater> statusUpdaters)
        {
            // Updaters are not checked here; a null sequence makes the work item's constructor
            // throw ArgumentNullException.
            return new UpdateTypeStatusesIdleWorkItem(statusUpdaters, this.logger);
        }
    }
}
