/*
 * Drives the update-check dialog. When the window content first renders, or on retry, an
 * asynchronous check asks the updater for release information, compares its version with the main
 * assembly's, and moves State from Checking to CheckCompleted, CheckFailed or CheckCanceled. Each
 * State change re-evaluates the Cancel, Retry and GetUpdate commands. A cancellation token source,
 * replaced for every check, links the Cancel command and window closing to the running check.
 * Closing during a check is postponed: the check is cancelled, and the window closes itself once
 * the check ends.
 */
using Mivatra.ComponentModel;
using Mivatra.Context;
using Mivatra.Logging.Serilog;
using Mivatra.Web.Configuration;
using Mivatra.Windows.Input;
using Mivatra.Windows.Services.Dialogs;
using Mivatra.Windows.Updater;
using Mivatra.Windows.ViewModels;
using Serilog;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Mivatra.Windows
{
   public class UpdateWindowViewModel : WindowViewModel, IUpdateWindowViewModel, IDisposable
   {
      private readonly IUpdateWindow window;
      private readonly IUpdaterContext updaterContext;
      private readonly IApplicationContext applicationContext;
      private readonly IMivatraWebConfiguration configuration;
      private readonly IErrorDialogService errorDialogService;
      private readonly ILogger logger;

      /// <summary>
      /// Null until the first check starts; replaced at the start of each check.
      /// </summary>
      private CancellationTokenSource cancellationTokenSource;
      /// <summary>
      /// Set when the window starts closing; it tells a running check to close the window again
      /// when it ends.
      /// </summary>
      private bool isClosing;
      private bool isUpdateAvailable;
      private UpdateWindowState state;
      private string statusMessage;
      /// <summary>
      /// Result of the latest check; null before any check succeeds or when the updater returns
      /// none.
      /// </summary>
      private IUpdateInfo updateInfo;

      public UpdateWindowViewModel ( IUpdateWindow window, IUpdaterContext updaterContext, IApplicationContext applicationContext, IMivatraWebConfiguration configuration, IErrorDialogService errorDialogService, ILogger logger )
         : base( logger?.ForContextEx<UpdateWindowViewModel>() )
      {
         this.window = window ?? throw new ArgumentNullException( nameof( window ) );
         this.updaterContext = updaterContext ?? throw new ArgumentNullException( nameof( updaterContext ) );
         this.applicationContext = applicationContext ?? throw new ArgumentNullException( nameof( applicationContext ) );
         this.configuration = configuration ?? throw new ArgumentNullException( nameof( configuration ) );
         this.errorDialogService = errorDialogService ?? throw new ArgumentNullException( nameof( errorDialogService ) );
         // Null arguments throw ArgumentNullException; the logger gets this type's context both
         // here and for the base class.
         this.logger = logger?.ForContextEx<UpdateWindowViewModel>() ?? throw new ArgumentNullException( nameof( logger ) );

         CancelCommand = new RelayCommand( Cancel, CanExecuteCancelCommand );
         RetryCommand = new RelayCommand( Retry, CanExecuteRetryCommand );
         GetUpdateCommand = new RelayCommand( GetUpdate, CanExecuteGetUpdateCommand );
         CloseCommand = new RelayCommand( Close );
      }

      public void Dispose ()
      {
         cancellationTokenSource?.Dispose();
      }

      private void Cancel ()
      {
         // Does nothing before the first check or once cancellation is already requested, so
         // repeated requests log and cancel only once.
         if( cancellationTokenSource?.IsCancellationRequested == false )
         {
            logger.Information( "Cancelling" );
            cancellationTokenSource.Cancel();
            // Re-evaluated so the Cancel button disables after one use.
            OnCanExecuteCancelCommandChanged();
         }
      }

      /// <summary>
      /// Gets the command that cancels the update check.
      /// </summary>
      public ICommand CancelCommand { get; }

      private bool CanExecuteCancelCommand ()
      {
         // The nullable comparison is false when no source exists, so Cancel stays disabled until
         // a check creates one.
         return State == UpdateWindowState.Checking && cancellationTokenSource?.IsCancellationRequested == false;
      }

      private bool CanExecuteGetUpdateCommand ()
      {
         // Needs a completed check, an available update and a non-blank URL; the null-conditional
         // lets a missing updateInfo count as blank.
         return State == UpdateWindowState.CheckCompleted && IsUpdateAvailable ?
                !( updateInfo?.UpdateUrl ).IsNullOrWhiteSpace() :
                false;
      }

      private bool CanExecuteRetryCommand ()
      {
         // Retry is offered only after a cancelled or failed check.
         return State.In( UpdateWindowState.CheckCanceled, UpdateWindowState.CheckFailed );
      }

      /// <summary>
      /// async void: callers return at the first await and never see the outcome, so failures
      /// inside the try block are handled here.
      /// </summary>
      private async void CheckForUpdates ()
      {
         logger.Information( "Checking for updates" );
         // A new source for each check means a cancellation from an earlier run does not carry
         // over.
         InitCancellationTokenSource();
         State = UpdateWindowState.Checking;

         try
         {
            var stopwatch = Stopwatch.StartNew();

            try
            {
               // The current token is passed along so Cancel or closing can stop the request.
               updateInfo = await updaterContext.GetUpdateInfoAsync( true, cancellationTokenSource.Token );

               if( updateInfo != null )
               {
                  var mainAssemblyName = applicationContext.MainAssembly.GetName();
                  // An update counts only when the offered version is strictly newer than the
                  // running main assembly; an equal version means there is none.
                  IsUpdateAvailable = updateInfo.Version > mainAssemblyName.Version;
               }
               else
               {
                  IsUpdateAvailable = false;
               }

               if( IsUpdateAvailable )
               {
                  logger.Information( "Update available - Version: {Version}", updateInfo.Version );
                  StatusMessage = "An update is available";
               }
               else
               {
                  logger.Information( "No update is available" );
                  StatusMessage = "No updates are available";
               }
            }
            finally
            {
               // Stopped in finally so the timer halts even when the request throws.
               stopwatch.Stop();
            }

            logger.Information( "Check for updates completed, Duration: {CheckDuration}", stopwatch.Elapsed );

            var minDelay = TimeSpan.FromMilliseconds( 1000 );
            var elapsedTime = stopwatch.Elapsed;

            // A quick check still keeps the busy view up for one second; for example, after 300 ms
            // it waits 700 ms more.
            if( elapsedTime < minDelay )
            {
               // The delay uses the same token, so closing during it also ends as cancelled.
               await Task.Delay( minDelay.Subtract( elapsedTime ), cancellationTokenSource.Token );
            }

            State = UpdateWindowState.CheckCompleted;
         }
         catch( Exception ex ) when( ex.Trim() is OperationCanceledException )
         {
            // Reached when the trimmed exception is a cancellation: Trim unwraps a
            // single-exception AggregateException, and TaskCanceledException also matches because
            // it derives from OperationCanceledException.
            logger.Information( "Check for updates was cancelled" );
            State = UpdateWindowState.CheckCanceled;
         }
         catch( Exception ex )
         {
            var e = ex.Trim();

            logger.Error( e, "Check for updates failed" );

            // The error dialog is shown with this window's handle before State changes, so the
            // busy content is still visible at that moment.
            errorDialogService.ShowErrorDialog( window.GetHandle(),
                                                "Error checking for updates",
                                                "An error occurred while attempting to check for updates",
                                                e );
            State = UpdateWindowState.CheckFailed;
         }
         finally
         {
            // Completes a close that OnClosing postponed; a cancelled check also closes the window
            // even without a close request.
            if( IsClosing || State == UpdateWindowState.CheckCanceled )
            {
               window.Close();
            }
         }
      }

      private void Close ()
      {
         window.Close();
      }

      /// <summary>
      /// Gets the command that closes this window.
      /// </summary>
      public ICommand CloseCommand { get; }

      private void GetUpdate ()
      {
         // A relative URL is resolved against the configured base URI, which is fetched only in
         // that case.
         var updateUri = new Uri( updateInfo.UpdateUrl, UriKind.RelativeOrAbsolute )
                            .ResolveFrom( () => configuration.GetBaseUri() );

         // Only absolute http or https addresses are started; anything else is logged and skipped.
         if( updateUri.IsAbsoluteUri &&
             ( updateUri.Scheme == Uri.UriSchemeHttp || updateUri.Scheme == Uri.UriSchemeHttps ) )
         {
            Process.Start( updateUri.ToString() );
         }
         else
         {
            logger.Warning( "Update URL not opened - unsupported address: {UpdateUrl}", updateInfo.UpdateUrl );
         }

         // The window closes whether or not the address was opened.
         Close();
      }

      public ICommand GetUpdateCommand { get; }

      private void InitCancellationTokenSource ()
      {
         cancellationTokenSource?.Dispose();
         cancellationTokenSource = new CancellationTokenSource();
         // Cancel's availability depends on this source, so it is re-evaluated after the swap.
         OnCanExecuteCancelCommandChanged();
      }

      public bool IsClosing
      {
         get => isClosing;

         private set
         {
            if( value != isClosing )
            {
               isClosing = value;
               OnPropertyChanged( nameof( IsClosing ) );
            }
         }
      }

      public bool IsUpdateAvailable
      {
         get => isUpdateAvailable;

         private set
         {
            if( value != isUpdateAvailable )
            {
               isUpdateAvailable = value;
               OnPropertyChanged( nameof( IsUpdateAvailable ) );
               // The GetUpdate command's availability depends on this flag.
               OnCanExecuteGetUpdateCommandChanged();
            }
         }
      }

      private void OnCanExecuteCancelCommandChanged ()
      {
         CancelCommand.RaiseCanExecuteChanged();
      }

      private void OnCanExecuteGetUpdateCommandChanged ()
      {
         GetUpdateCommand.RaiseCanExecuteChanged();
      }

      private void OnCanExecuteRetryCommandChanged ()
      {
         RetryCommand.RaiseCanExecuteChanged();
      }

      public override void OnClosing ( CancelEventArgs args )
      {
         base.OnClosing( args );

         // Recorded before the test below so a running check knows to close the window when it
         // ends.
         IsClosing = true;

         // Closing mid-check is refused for now: the check is cancelled, and the window closes
         // from the finally block of CheckForUpdates.
         if( State == UpdateWindowState.Checking )
         {
            Cancel();
            args.Cancel = true;
            OnClosingCanceled();
         }
      }

      public override void OnContentRendered ()
      {
         base.OnContentRendered();
         // Started after the content first renders, so the busy view is on screen while the check
         // runs.
         CheckForUpdates();
      }

      private void Retry ()
      {
         CheckForUpdates();
      }

      /// <summary>
      /// Gets the command that retries the update check.
      /// </summary>
      public ICommand RetryCommand { get; }

      public UpdateWindowState State
      {
         get => state;

         private set
         {
            if( value != state )
            {
               state = value;
               OnPropertyChanged( nameof( State ) );
               // Every command's availability depends on State, so all three commands are
               // re-evaluated.
               OnCanExecuteCancelCommandChanged();
               OnCanExecuteRetryCommandChanged();
               OnCanExecuteGetUpdateCommandChanged();
            }
         }
      }

      public string StatusMessage
      {
         get => statusMessage;

         private set
         {
            if( value != statusMessage )
            {
               statusMessage = value;
               OnPropertyChanged( nameof( StatusMessage ) );
            }
         }
      }
   }
}
