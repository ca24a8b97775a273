/*
 * Holds the services an update view model needs and creates one view model per window, passing the
 * same service instances to each.
 */
using System;
using Mivatra.Context;
using Mivatra.Logging.Serilog;
using Mivatra.Web.Configuration;
using Mivatra.Windows.Services.Dialogs;
using Mivatra.Windows.Updater;
using Serilog;

namespace Mivatra.Windows
{
   public class UpdateWindowViewModelFactory : IUpdateWindowViewModelFactory
   {
      private readonly IUpdaterContext updaterContext;
      private readonly IApplicationContext applicationContext;
      private readonly IMivatraWebConfiguration configuration;
      private readonly IErrorDialogService errorDialogService;
      private readonly ILogger logger;

      public UpdateWindowViewModelFactory ( IUpdaterContext updaterContext,
                                            IApplicationContext applicationContext,
                                            IMivatraWebConfiguration configuration,
                                            IErrorDialogService errorDialogService,
                                            ILogger logger )
      {
         // Null arguments throw ArgumentNullException here, so CreateViewModel never passes a null
         // service along.
         this.updaterContext = updaterContext ?? throw new ArgumentNullException( nameof( updaterContext ) );
         this.applicationContext = applicationContext ?? throw new ArgumentNullException( nameof( applicationContext ) );
         this.configuration = configuration ?? throw new ArgumentNullException( nameof( configuration ) );
         this.errorDialogService = errorDialogService ?? throw new ArgumentNullException( nameof( errorDialogService ) );
         // The stored logger already has the factory's context applied; the view model applies
         // ForContextEx again with its own type.
         this.logger = logger?.ForContextEx<UpdateWindowViewModelFactory>() ?? throw new ArgumentNullException( nameof( logger ) );
      }

      public UpdateWindowViewModel CreateViewModel ( IUpdateWindow window )
      {
         // The window is passed on without a check here; the view model's constructor rejects a
         // null window.
         return new UpdateWindowViewModel( window, updaterContext, applicationContext, configuration, errorDialogService, logger );
      }
   }
}
