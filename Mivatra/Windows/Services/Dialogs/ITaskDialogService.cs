/*
 * Declares a single operation, Show, as thirty-two overloads so callers can raise a task dialog
 * with as much or as little detail as they need. Thirty of them form three groups of ten with
 * identical shapes: no window settings, an owner handle plus a title, and a title alone. Within
 * each group, parameters are appended in a fixed order: icon and main instruction, then content,
 * expanded information, command links (with or without a default) and common buttons (always with
 * a default). The last two overloads take every setting as one TaskDialogOptions object instead.
 */
using System.Collections.Generic;

namespace Mivatra.Windows.Services.Dialogs
{
    public interface ITaskDialogService
    {
        /// <summary>
        /// Returns nothing; overloads with no command links or buttons give the caller no outcome,
        /// while every overload that takes a list, and both options-based ones, returns a
        /// TaskDialogResult.
        /// </summary>
        void Show(TaskDialogIcon mainIcon, string mainInstruction);

        void Show(TaskDialogIcon mainIcon, string mainInstruction, string content);

        /// <summary>
        /// A literal null passed for commandLinks here also converts to the string
        /// expandedInformation of the four-argument overload below, so such a call is ambiguous
        /// unless the null is cast; the matching pairs in the other two groups behave the same way.
        /// </summary>
        TaskDialogResult Show(
            TaskDialogIcon mainIcon,
            string mainInstruction,
            string content,
            IEnumerable<TaskDialogCustomButton> commandLinks);

        TaskDialogResult Show(
            TaskDialogIcon mainIcon,
            string mainInstruction,
            string content,
            IEnumerable<TaskDialogCustomButton> commandLinks,
            TaskDialogCustomButton defaultCommandLink);

        /// <summary>
        /// Because TaskDialogCommonButton.None is 0, passing default for defaultButton selects None
        /// rather than any real button.
        /// </summary>
        TaskDialogResult Show(
            TaskDialogIcon mainIcon,
            string mainInstruction,
            string content,
            IEnumerable<TaskDialogCommonButton> buttons,
            TaskDialogCommonButton defaultButton);

        void Show(
            TaskDialogIcon mainIcon,
            string mainInstruction,
            string content,
            string expandedInformation);

        TaskDialogResult Show(
            TaskDialogIcon mainIcon,
            string mainInstruction,
            string content,
            string expandedInformation,
            IEnumerable<TaskDialogCustomButton> commandLinks);

        TaskDialogResult Show(
            TaskDialogIcon mainIcon,
            string mainInstruction,
            string content,
            string expandedInformation,
            IEnumerable<TaskDialogCustomButton> commandLinks,
            TaskDialogCustomButton defaultCommandLink);

        TaskDialogResult Show(
            TaskDialogIcon mainIcon,
            string mainInstruction,
            string content,
            string expandedInformation,
            IEnumerable<TaskDialogCommonButton> buttons,
            TaskDialogCommonButton defaultButton);

        /// <summary>
        /// The widest form in this group, taking both command links and common buttons with a
        /// default for each; every narrower form in the group passes a subset of these parameters
        /// in the same order.
        /// </summary>
        TaskDialogResult Show(
            TaskDialogIcon mainIcon,
            string mainInstruction,
            string content,
            string expandedInformation,
            IEnumerable<TaskDialogCustomButton> commandLinks,
            TaskDialogCustomButton defaultCommandLink,
            IEnumerable<TaskDialogCommonButton> buttons,
            TaskDialogCommonButton defaultButton);

        /// <summary>
        /// Begins the group that puts an owner window handle and a title first; nint is a
        /// native-sized integer, so the handle matches the platform's pointer width. The nine
        /// overloads that follow mirror the first group's shapes after these two leading
        /// parameters.
        /// </summary>
        void Show(
            nint ownerWindowHandle,
            string title,
            TaskDialogIcon mainIcon,
            string mainInstruction);

        void Show(
            nint ownerWindowHandle,
            string title,
            TaskDialogIcon mainIcon,
            string mainInstruction,
            string content);

        TaskDialogResult Show(
            nint ownerWindowHandle,
            string title,
            TaskDialogIcon mainIcon,
            string mainInstruction,
            string content,
            IEnumerable<TaskDialogCustomButton> commandLinks);

        TaskDialogResult Show(
            nint ownerWindowHandle,
            string title,
            TaskDialogIcon mainIcon,
            string mainInstruction,
            string content,
            IEnumerable<TaskDialogCustomButton> commandLinks,
            TaskDialogCustomButton defaultCommandLink);

        TaskDialogResult Show(
            nint ownerWindowHandle,
            string title,
            TaskDialogIcon mainIcon,
            string mainInstruction,
            string content,
            IEnumerable<TaskDialogCommonButton> buttons,
            TaskDialogCommonButton defaultButton);

        void Show(
            nint ownerWindowHandle,
            string title,
            TaskDialogIcon mainIcon,
            string mainInstruction,
            string content,
            string expandedInformation);

        TaskDialogResult Show(
            nint ownerWindowHandle,
            string title,
            TaskDialogIcon mainIcon,
            string mainInstruction,
            string content,
            string expandedInformation,
            IEnumerable<TaskDialogCustomButton> commandLinks);

        TaskDialogResult Show(
            nint ownerWindowHandle,
            string title,
            TaskDialogIcon mainIcon,
            string mainInstruction,
            string content,
            string expandedInformation,
            IEnumerable<TaskDialogCustomButton> commandLinks,
            TaskDialogCustomButton defaultCommandLink);

        TaskDialogResult Show(
            nint ownerWindowHandle,
            string title,
            TaskDialogIcon mainIcon,
            string mainInstruction,
            string content,
            string expandedInformation,
            IEnumerable<TaskDialogCommonButton> buttons,
            TaskDialogCommonButton defaultButton);

        TaskDialogResult Show(
            nint ownerWindowHandle,
            string title,
            TaskDialogIcon mainIcon,
            string mainInstruction,
            string content,
            string expandedInformation,
            IEnumerable<TaskDialogCustomButton> commandLinks,
            TaskDialogCustomButton defaultCommandLink,
            IEnumerable<TaskDialogCommonButton> buttons,
            TaskDialogCommonButton defaultButton);

        /// <summary>
        /// Begins the group that puts only a title before the icon; its ten overloads mirror the
        /// first group's shapes after that leading string.
        /// </summary>
        void Show(
            string title,
            TaskDialogIcon mainIcon,
            string mainInstruction);

        void Show(
            string title,
            TaskDialogIcon mainIcon,
            string mainInstruction,
            string content);

        TaskDialogResult Show(
            string title,
            TaskDialogIcon mainIcon,
            string mainInstruction,
            string content,
            IEnumerable<TaskDialogCustomButton> commandLinks);

        TaskDialogResult Show(
            string title,
            TaskDialogIcon mainIcon,
            string mainInstruction,
            string content,
            IEnumerable<TaskDialogCustomButton> commandLinks,
            TaskDialogCustomButton defaultCommandLink);

        TaskDialogResult Show(
            string title,
            TaskDialogIcon mainIcon,
            string mainInstruction,
            string content,
            IEnumerable<TaskDialogCommonButton> buttons,
            TaskDialogCommonButton defaultButton);

        /// <summary>
        /// Three strings follow the icon in a row, so swapping mainInstruction, content and
        /// expandedInformation still compiles; named arguments keep them apart.
        /// </summary>
        void Show(
            string title,
            TaskDialogIcon mainIcon,
            string mainInstruction,
            string content,
            string expandedInformation);

        TaskDialogResult Show(
            string title,
            TaskDialogIcon mainIcon,
            string mainInstruction,
            string content,
            string expandedInformation,
            IEnumerable<TaskDialogCustomButton> commandLinks);

        TaskDialogResult Show(
            string title,
            TaskDialogIcon mainIcon,
            string mainInstruction,
            string content,
            string expandedInformation,
            IEnumerable<TaskDialogCustomButton> commandLinks,
            TaskDialogCustomButton defaultCommandLink);

        TaskDialogResult Show(
            string title,
            TaskDialogIcon mainIcon,
            string mainInstruction,
            string content,
            string expandedInformation,
            IEnumerable<TaskDialogCommonButton> buttons,
            TaskDialogCommonButton defaultButton);

        TaskDialogResult Show(
            string title,
            TaskDialogIcon mainIcon,
            string mainInstruction,
            string content,
            string expandedInformation,
            IEnumerable<TaskDialogCustomButton> commandLinks,
            TaskDialogCustomButton defaultCommandLink,
            IEnumerable<TaskDialogCommonButton> buttons,
            TaskDialogCommonButton defaultButton);

        /// <summary>
        /// Takes every setting in one TaskDialogOptions object rather than separate parameters,
        /// with no owner window given.
        /// </summary>
        TaskDialogResult Show(TaskDialogOptions options);

        /// <summary>
        /// Unlike the positional overloads, the owner handle comes after the options here rather
        /// than first.
        /// </summary>
        TaskDialogResult Show(
            TaskDialogOptions options,
            nint ownerWindowHandle);
    }
}
