/*
 * Translates between the service's button and icon enums and the native WindowsTaskDialog enums,
 * for use by TaskDialogService.Show. Show ORs its CommonButtons set into one native flag value and
 * converts MainIcon the same way. It also uses NativeButtonIds in both directions: forward to find
 * DefaultButton's id, and backward to turn the integer the dialog returns into a button. The two
 * single-button switches mirror each other, so a new TaskDialogCommonButton member needs a case in
 * both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mivatra.Collections.Generic;

namespace Mivatra.Windows.Services.Dialogs
{
    internal static class WindowsTaskDialogExtensions
    {
        /// <summary>
        /// The native ids (IDOK, IDCANCEL, IDRETRY, IDYES, IDNO, IDCLOSE) by which the dialog names
        /// a common button, both as its result and as its default button.
        /// </summary>
        public static readonly IReadOnlyDictionary<WindowsTaskDialog.TaskDialogCommonButtons, int> NativeButtonIds = new Dictionary<WindowsTaskDialog.TaskDialogCommonButtons, int>
        {
            [WindowsTaskDialog.TaskDialogCommonButtons.OK] = 1,
            [WindowsTaskDialog.TaskDialogCommonButtons.Cancel] = 2,
            [WindowsTaskDialog.TaskDialogCommonButtons.Retry] = 4,
            [WindowsTaskDialog.TaskDialogCommonButtons.Yes] = 6,
            [WindowsTaskDialog.TaskDialogCommonButtons.No] = 7,
            [WindowsTaskDialog.TaskDialogCommonButtons.Close] = 8,
        };

        /// <summary>
        /// Show reaches this only after a reverse lookup in NativeButtonIds, so the value it gets
        /// is always a key of that table.
        /// </summary>
        public static TaskDialogCommonButton AsTaskDialogCommonButton(this WindowsTaskDialog.TaskDialogCommonButtons value)
        {
            switch (value)
            {
                case WindowsTaskDialog.TaskDialogCommonButtons.None:
                    return TaskDialogCommonButton.None;
                case WindowsTaskDialog.TaskDialogCommonButtons.OK:
                    return TaskDialogCommonButton.Ok;
                case WindowsTaskDialog.TaskDialogCommonButtons.Yes:
                    return TaskDialogCommonButton.Yes;
                case WindowsTaskDialog.TaskDialogCommonButtons.No:
                    return TaskDialogCommonButton.No;
                case WindowsTaskDialog.TaskDialogCommonButtons.Cancel:
                    return TaskDialogCommonButton.Cancel;
                case WindowsTaskDialog.TaskDialogCommonButtons.Retry:
                    return TaskDialogCommonButton.Retry;
                case WindowsTaskDialog.TaskDialogCommonButtons.Close:
                    return TaskDialogCommonButton.Close;
                // Any value not listed above throws, so a native flag without a case here would
                // fail only after the user has answered the dialog.
                default:
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        /// Converts one service button to its native flag. The set overload below ORs these results
        /// together, and Show also uses this to look up DefaultButton's native id.
        /// </summary>
        public static WindowsTaskDialog.TaskDialogCommonButtons AsWindowsTaskDialogCommonButtons(this TaskDialogCommonButton value)
        {
            switch (value)
            {
                // None maps to None, which is not a key in NativeButtonIds, so a DefaultButton of
                // None gives Show a default id of 0.
                case TaskDialogCommonButton.None:
                    return WindowsTaskDialog.TaskDialogCommonButtons.None;
                case TaskDialogCommonButton.Ok:
                    return WindowsTaskDialog.TaskDialogCommonButtons.OK;
                case TaskDialogCommonButton.Yes:
                    return WindowsTaskDialog.TaskDialogCommonButtons.Yes;
                case TaskDialogCommonButton.No:
                    return WindowsTaskDialog.TaskDialogCommonButtons.No;
                case TaskDialogCommonButton.Cancel:
                    return WindowsTaskDialog.TaskDialogCommonButtons.Cancel;
                case TaskDialogCommonButton.Retry:
                    return WindowsTaskDialog.TaskDialogCommonButtons.Retry;
                case TaskDialogCommonButton.Close:
                    return WindowsTaskDialog.TaskDialogCommonButtons.Close;
                default:
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        /// Folds a button collection into one native flag value. For example, {Yes, No, Yes}
        /// becomes Yes, No after Distinct, and the result is None|Yes|No. Show compares this result
        /// with exactly Yes|No to decide whether closing the dialog should report No.
        /// </summary>
        public static WindowsTaskDialog.TaskDialogCommonButtons AsWindowsTaskDialogCommonButtons(this IEnumerable<TaskDialogCommonButton> values)
        {
            // Starting from None means a null or empty collection yields None.
            WindowsTaskDialog.TaskDialogCommonButtons result = WindowsTaskDialog.TaskDialogCommonButtons.None;

            if (values != null)
            {
                values.Distinct().ForEach(b =>
                {
                    // The lambda captures result, so each distinct button's flag accumulates into
                    // the local variable.
                    result |= b.AsWindowsTaskDialogCommonButtons();
                });
            }

            return result;
        }

        /// <summary>
        /// Show uses this for MainIcon, and ErrorDialogService always passes Error or Warning. A
        /// TaskDialogIcon member added without a case here throws ArgumentOutOfRangeException
        /// before the dialog opens.
        /// </summary>
        public static WindowsTaskDialog.TaskDialogIcon AsWindowsTaskDialogIcon(this TaskDialogIcon value)
        {
            switch (value)
            {
                case TaskDialogIcon.None:
                    return WindowsTaskDialog.TaskDialogIcon.None;
                case TaskDialogIcon.Shield:
                    return WindowsTaskDialog.TaskDialogIcon.Shield;
                case TaskDialogIcon.Information:
                    return WindowsTaskDialog.TaskDialogIcon.Information;
                case TaskDialogIcon.Error:
                    return WindowsTaskDialog.TaskDialogIcon.Error;
                case TaskDialogIcon.Warning:
                    return WindowsTaskDialog.TaskDialogIcon.Warning;
                default:
                    throw new ArgumentOutOfRangeException("value");
            }
        }
    }
}
