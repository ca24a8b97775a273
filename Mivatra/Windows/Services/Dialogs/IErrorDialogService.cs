/*
 * Shows error and warning dialogs. Each kind has ten overloads: five that take an owner window
 * handle and five that do not. In each group the overloads take a summary and message with
 * optional additional info and exception, or a prepared IMessageDisplayInfo.
 */
using System;

namespace Mivatra.Windows.Services.Dialogs
{
    public interface IErrorDialogService
    {
        void ShowErrorDialog(nint ownerWindowHandle,
                             string summary,
                             string message);

        void ShowErrorDialog(nint ownerWindowHandle,
                             string summary,
                             string message,
                             Exception exception);

        /// <summary>
        /// This overload and the Exception overload both take a fourth argument after the handle. A
        /// literal null in that position matches both, so the call is ambiguous and will not
        /// compile without a cast.
        /// </summary>
        void ShowErrorDialog(nint ownerWindowHandle,
                             string summary,
                             string message,
                             string additionalInfo);

        /// <summary>
        /// Takes both additional info and an exception, the fullest of the forms with explicit
        /// arguments.
        /// </summary>
        void ShowErrorDialog(nint ownerWindowHandle,
                             string summary,
                             string message,
                             string additionalInfo,
                             Exception exception);

        /// <summary>
        /// IMessageDisplayInfo bundles the same four values (Summary, Message, AdditionalInfo and
        /// Exception) into one object.
        /// </summary>
        void ShowErrorDialog(nint ownerWindowHandle,
                             IMessageDisplayInfo info);

        /// <summary>
        /// The ownerless overloads take no nint handle, so the caller does not choose an owner
        /// window.
        /// </summary>
        void ShowErrorDialog(string summary,
                             string message);

        /// <summary>
        /// The same null ambiguity applies here: a literal null as the third argument matches both
        /// the Exception and the string overloads.
        /// </summary>
        void ShowErrorDialog(
                             string summary,
                             string message,
                             Exception exception);

        void ShowErrorDialog(
                             string summary,
                             string message,
                             string additionalInfo);

        void ShowErrorDialog(
                             string summary,
                             string message,
                             string additionalInfo,
                             Exception exception);

        void ShowErrorDialog(
                             IMessageDisplayInfo info);

        /// <summary>
        /// The warning overloads mirror the error ones one to one in their parameters.
        /// </summary>
        void ShowWarningDialog(nint ownerWindowHandle,
                               string summary,
                               string message);

        void ShowWarningDialog(nint ownerWindowHandle,
                               string summary,
                               string message,
                               Exception exception);

        void ShowWarningDialog(nint ownerWindowHandle,
                               string summary,
                               string message,
                               string additionalInfo);

        void ShowWarningDialog(nint ownerWindowHandle,
                               string summary,
                               string message,
                               string additionalInfo,
                               Exception exception);

        void ShowWarningDialog(nint ownerWindowHandle,
                               IMessageDisplayInfo info);

        void ShowWarningDialog(string summary,
                               string message);

        void ShowWarningDialog(
                               string summary,
                               string message,
                               Exception exception);

        void ShowWarningDialog(
                               string summary,
                               string message,
                               string additionalInfo);

        void ShowWarningDialog(
                               string summary,
                               string message,
                               string additionalInfo,
                               Exception exception);

        void ShowWarningDialog(
                               IMessageDisplayInfo info);
    }
}
