using System.ComponentModel;
using Serilog;

namespace Mivatra.Windows.ViewModels
{
    /// <summary>
    /// Base of the window view models. The window forwards its events here through
    /// AddViewModelAdapter; the logger may be null.
    /// </summary>
    public abstract class WindowViewModel : ViewModel, IWindowViewModel
    {
        private readonly ILogger logger;

        protected WindowViewModel()
        {
        }

        protected WindowViewModel(ILogger logger)
        {
            this.logger = logger;
        }

        public virtual void OnActivated()
        {
        }

        public virtual void OnClosed()
        {
        }

        public virtual void OnClosing(CancelEventArgs args)
        {
        }

        /// <summary>
        /// Called after a close was deferred by setting CancelEventArgs.Cancel.
        /// </summary>
        protected void OnClosingCanceled()
        {
            logger?.Information("Closing deferred until the running work ends");
        }

        public virtual void OnContentRendered()
        {
        }

        public virtual void OnDeactivated()
        {
        }
    }
}
