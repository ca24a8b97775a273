using System;
using System.Text;

namespace Mivatra.Windows.Services.Dialogs
{
    /// <summary>
    /// Represents a service that displays useful error dialog messages to the user.
    /// </summary>
    /// <seealso cref="Mivatra.Windows.Services.Dialogs.IErrorDialogService" />
    public class ErrorDialogService : IErrorDialogService
    {
        //
        // Private Fields
        //
        private readonly IWindowsApplicationContext applicationContext;
        /// <summary>
        /// Both dependencies are required and are checked in the constructor, so later code never
        /// tests them for null.
        /// </summary>
        private readonly ITaskDialogService taskDialogService;


        //
        // Constructors
        //

        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorDialogService"/> class.
        /// </summary>
        /// <param name="applicationContext">The application context.</param>
        /// <param name="taskDialogService">The task dialog service.</param>
        /// <exception cref="System.ArgumentNullException">
        /// applicationContext
        /// or
        /// taskDialogService
        /// </exception>
        public ErrorDialogService(IWindowsApplicationContext applicationContext, ITaskDialogService taskDialogService)
        {
            // Both checks run before either field is assigned, so a failed construction leaves no
            // partly usable instance.
            if (applicationContext == null)
            {
                throw new ArgumentNullException("applicationContext");
            }

            if (taskDialogService == null)
            {
                throw new ArgumentNullException("taskDialogService");
            }

            this.applicationContext = applicationContext;
            this.taskDialogService = taskDialogService;
        }


        //
        // Public methods
        //

        /// <summary>
        /// Shows a error dialog with the specified summary and message.
        /// </summary>
        /// <param name="ownerWindowHandle">The owner window handle.</param>
        /// <param name="summary">The summary of the error.</param>
        /// <param name="message">The message of the error.</param>
        public void ShowErrorDialog(IntPtr ownerWindowHandle, string summary, string message)
        {
            // All the handle-taking overloads funnel into the five-argument form. Missing parts
            // are passed as null and are skipped when the expanded text is built.
            this.ShowErrorDialog(ownerWindowHandle, summary, message, null, null);
        }

        /// <summary>
        /// Shows a error dialog with the specified summary, message and an exception.
        /// </summary>
        /// <param name="ownerWindowHandle">The owner window handle.</param>
        /// <param name="summary">The summary of the error.</param>
        /// <param name="message">The message of the error.</param>
        /// <param name="exception">The exception.</param>
        public void ShowErrorDialog(IntPtr ownerWindowHandle, string summary, string message, Exception exception)
        {
            this.ShowErrorDialog(ownerWindowHandle, summary, message, null, exception);
        }

        /// <summary>
        /// Shows a error dialog with the specified summary, message and additional info.
        /// </summary>
        /// <param name="ownerWindowHandle">The owner window handle.</param>
        /// <param name="summary">The summary of the error.</param>
        /// <param name="message">The message of the error.</param>
        /// <param name="additionalInfo">The additional information.</param>
        public void ShowErrorDialog(IntPtr ownerWindowHandle, string summary, string message, string additionalInfo)
        {
            this.ShowErrorDialog(ownerWindowHandle, summary, message, additionalInfo, null);
        }

        /// <summary>
        /// Shows a error dialog with the specified summary, message, additional info and an exception.
        /// </summary>
        /// <param name="ownerWindowHandle">The owner window handle.</param>
        /// <param name="summary">The summary of the error.</param>
        /// <param name="message">The message of the error.</param>
        /// <param name="additionalInfo">The additional information.</param>
        /// <param name="exception">The exception.</param>
        public void ShowErrorDialog(IntPtr ownerWindowHandle, string summary, string message, string additionalInfo, Exception exception)
        {
            // Error and warning dialogs differ only in the icon. Everything else is shared by
            // ShowTaskDialog.
            this.ShowTaskDialog(ownerWindowHandle, TaskDialogIcon.Error, summary, message, additionalInfo, exception);
        }

        /// <summary>
        /// Shows a error dialog with the specified message display information.
        /// </summary>
        /// <param name="ownerWindowHandle">The owner window handle.</param>
        /// <param name="info">The message display information.</param>
        public void ShowErrorDialog(IntPtr ownerWindowHandle, IMessageDisplayInfo info)
        {
            // info is dereferenced without a check here. A null info fails with
            // NullReferenceException before any dialog is shown.
            this.ShowErrorDialog(ownerWindowHandle, info.Summary, info.Message, info.AdditionalInfo, info.Exception);
        }

        /// <summary>
        /// Shows a error dialog with the specified summary and message.
        /// </summary>
        /// <param name="summary">The summary of the error.</param>
        /// <param name="message">The message of the error.</param>
        public void ShowErrorDialog(string summary, string message)
        {
            // The overloads without a handle go through the IntPtr.Zero path. The owner then
            // becomes the host's main window inside ShowTaskDialog.
            this.ShowErrorDialog(summary, message, null, null);
        }

        /// <summary>
        /// Shows a error dialog with the specified summary, message and an exception.
        /// </summary>
        /// <param name="summary">The summary of the error.</param>
        /// <param name="message">The message of the error.</param>
        /// <param name="exception">The exception.</param>
        public void ShowErrorDialog(string summary, string message, Exception exception)
        {
            this.ShowErrorDialog(summary, message, null, exception);
        }

        /// <summary>
        /// Shows a error dialog with the specified summary, message and additional info.
        /// </summary>
        /// <param name="summary">The summary of the error.</param>
        /// <param name="message">The message of the error.</param>
        /// <param name="additionalInfo">The additional information.</param>
        public void ShowErrorDialog(string summary, string message, string additionalInfo)
        {
            this.ShowErrorDialog(summary, message, additionalInfo, null);
        }

        /// <summary>
        /// Shows a error dialog with the specified summary, message, additional info and an exception.
        /// </summary>
        /// <param name="summary">The summary of the error.</param>
        /// <param name="message">The message of the error.</param>
        /// <param name="additionalInfo">The additional information.</param>
        /// <param name="exception">The exception.</param>
        public void ShowErrorDialog(string summary, string message, string additionalInfo, Exception exception)
        {
            // IntPtr.Zero here means "no owner given", not "no owner". It is replaced with the
            // main window handle before showing.
            this.ShowErrorDialog(IntPtr.Zero, summary, message, additionalInfo, exception);
        }

        /// <summary>
        /// Shows a error dialog with the specified message display information.
        /// </summary>
        /// <param name="info">The message display information.</param>
        public void ShowErrorDialog(IMessageDisplayInfo info)
        {
            this.ShowErrorDialog(info.Summary, info.Message, info.AdditionalInfo, info.Exception);
        }

        /// <summary>
        /// Shows a warning dialog with the specified summary and message.
        /// </summary>
        /// <param name="ownerWindowHandle">The owner window handle.</param>
        /// <param name="summary">The summary of the warning.</param>
        /// <param name="message">The message of the warning.</param>
        public void ShowWarningDialog(IntPtr ownerWindowHandle, string summary, string message)
        {
            this.ShowWarningDialog(ownerWindowHandle, summary, message, null, null);
        }

        /// <summary>
        /// Shows a warning dialog with the specified summary, message and exception.
        /// </summary>
        /// <param name="ownerWindowHandle">The owner window handle.</param>
        /// <param name="summary">The summary of the warning.</param>
        /// <param name="message">The message of the warning.</param>
        /// <param name="exception">The exception.</param>
        public void ShowWarningDialog(IntPtr ownerWindowHandle, string summary, string message, Exception exception)
        {
            this.ShowWarningDialog(ownerWindowHandle, summary, message, null, exception);
        }

        /// <summary>
        /// Shows a warning dialog with the specified summary, message and additional info.
        /// </summary>
        /// <param name="ownerWindowHandle">The owner window handle.</param>
        /// <param name="summary">The summary of the warning.</param>
        /// <param name="message">The message of the warning.</param>
        /// <param name="additionalInfo">The additional information.</param>
        public void ShowWarningDialog(IntPtr ownerWindowHandle, string summary, string message, string additionalInfo)
        {
            this.ShowWarningDialog(ownerWindowHandle, summary, message, additionalInfo, null);
        }

        /// <summary>
        /// Shows a warning dialog with the specified summary, message, additional info and an exception.
        /// </summary>
        /// <param name="ownerWindowHandle">The owner window handle.</param>
        /// <param name="summary">The summary of the warning.</param>
        /// <param name="message">The message of the warning.</param>
        /// <param name="additionalInfo">The additional information.</param>
        /// <param name="exception">The exception.</param>
        public void ShowWarningDialog(IntPtr ownerWindowHandle, string summary, string message, string additionalInfo, Exception exception)
        {
            // Same path as the error overloads, with only the Warning icon differing.
            this.ShowTaskDialog(ownerWindowHandle, TaskDialogIcon.Warning, summary, message, additionalInfo, exception);
        }

        /// <summary>
        /// Shows a warning dialog with the specified message options.
        /// </summary>
        /// <param name="ownerWindowHandle">The owner window handle.</param>
        /// <param name="info">The message display information.</param>
        public void ShowWarningDialog(IntPtr ownerWindowHandle, IMessageDisplayInfo info)
        {
            this.ShowWarningDialog(ownerWindowHandle, info.Summary, info.Message, info.AdditionalInfo, info.Exception);
        }

        /// <summary>
        /// Shows a warning dialog with the specified summary and message.
        /// </summary>
        /// <param name="summary">The summary of the error.</param>
        /// <param name="message">The message of the error.</param>
        public void ShowWarningDialog(string summary, string message)
        {
            this.ShowWarningDialog(summary, message, null, null);
        }

        /// <summary>
        /// Shows a warning dialog with the specified summary, message and exception.
        /// </summary>
        /// <param name="summary">The summary of the warning.</param>
        /// <param name="message">The message of the warning.</param>
        /// <param name="exception">The exception.</param>
        public void ShowWarningDialog(string summary, string message, Exception exception)
        {
            this.ShowWarningDialog(summary, message, null, exception);
        }

        /// <summary>
        /// Shows a warning dialog with the specified summary, message and additional info.
        /// </summary>
        /// <param name="summary">The summary of the warning.</param>
        /// <param name="message">The message of the warning.</param>
        /// <param name="additionalInfo">The additional information.</param>
        public void ShowWarningDialog(string summary, string message, string additionalInfo)
        {
            this.ShowWarningDialog(summary, message, additionalInfo, null);
        }

        /// <summary>
        /// Shows a warning dialog with the specified summary, message, additional info and an exception.
        /// </summary>
        /// <param name="summary">The summary of the warning.</param>
        /// <param name="message">The message of the warning.</param>
        /// <param name="additionalInfo">The additional information.</param>
        /// <param name="exception">The exception.</param>
        public void ShowWarningDialog(string summary, string message, string additionalInfo, Exception exception)
        {
            // As with errors, a zero handle later resolves to the main window.
            this.ShowWarningDialog(IntPtr.Zero, summary, message, additionalInfo, exception);
        }

        /// <summary>
        /// Shows a warning dialog with the specified message display options.
        /// </summary>
        /// <param name="info">The message display information.</param>
        public void ShowWarningDialog(IMessageDisplayInfo info)
        {
            this.ShowWarningDialog(info.Summary, info.Message, info.AdditionalInfo, info.Exception);
        }


        //
        // Private methods
        //

        private void ShowTaskDialog(IntPtr ownerWindowHandle, TaskDialogIcon mainIcon, string summary, string message, string additionalInfo, Exception exception)
        {
            // Dialogs are always owned by a window. Without an explicit owner, the host's main
            // window is used so the dialog stays modal to it.
            if (ownerWindowHandle == IntPtr.Zero)
            {
                ownerWindowHandle = this.applicationContext.GetMainWindowHandle();
            }

            // Builds the collapsible details text. Additional info comes first, then a blank line,
            // then the exception type and message, another blank line, and finally the stack
            // trace. For example, "Disk full" plus an IOException("Access denied") gives "Disk
            // full\r\n\r\nIOException: Access denied\r\n\r\n" followed by the stack trace.
            StringBuilder expandedInfo = new StringBuilder();

            // Whitespace-only additional info is dropped entirely, so it never produces a leading
            // blank section.
            if (!string.IsNullOrWhiteSpace(additionalInfo))
            {
                expandedInfo.AppendLine(additionalInfo);
            }

            if (exception != null)
            {
                // The separating blank line is added only when additional info was written first.
                // An exception on its own starts at the top.
                if (expandedInfo.Length > 0)
                {
                    expandedInfo.AppendLine();
                }

                // Only the outer exception is shown. Inner exceptions are not listed. StackTrace
                // is null for an exception that was never thrown, and Append(null) adds nothing.
                expandedInfo
                    .AppendFormat("{0}: {1}", exception.GetType().Name, exception.Message)
                    .AppendLine()
                    .AppendLine()
                    .Append(exception.StackTrace);
            }

            // Title is always the application's default title, so error and warning dialogs never
            // carry a caller-chosen title. No buttons are set here, so TaskDialogService adds a
            // Close button and allows cancellation.
            TaskDialogOptions dlgOptions = new TaskDialogOptions()
            {
                Title = this.applicationContext.DefaultWindowTitle,
                MainIcon = mainIcon,
                MainInstruction = summary,
                Content = message,
                ExpandedInformation = expandedInfo.ToString()
            };

            // The call blocks until the dialog closes. Its result is ignored because these dialogs
            // only inform.
            this.taskDialogService.Show(dlgOptions, ownerWindowHandle);
        }
    }
}
