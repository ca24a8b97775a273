using System;
using System.Collections.Generic;
using System.Linq;
using Mivatra.Collections.Generic;

namespace Mivatra.Windows.Services.Dialogs
{
    /// <summary>
    /// Represents a service which shows a Vista TaskDialog.
    /// </summary>
    /// <seealso cref="Mivatra.Windows.Services.Dialogs.ITaskDialogService" />
    public class TaskDialogService : ITaskDialogService
    {
        //
        // Private Fields
        //
        private readonly IWindowsApplicationContext applicationContext;


        //
        // Constructors
        //

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskDialogService"/> class.
        /// </summary>
        /// <param name="applicationContext">The application context.</param>
        /// <exception cref="System.ArgumentNullException">applicationContext</exception>
        public TaskDialogService(IWindowsApplicationContext applicationContext)
        {
            // Needed for the fallback title and the fallback owner window in Show.
            if (applicationContext == null)
            {
                throw new ArgumentNullException("applicationContext");
            }

            this.applicationContext = applicationContext;
        }


        //
        // Public Methods
        //

        /// <summary>
        /// Shows a task dialog with the specified icon and main instruction.
        /// </summary>
        /// <param name="mainIcon">The main icon to display.</param>
        /// <param name="mainInstruction">The main instruction.</param>
        public void Show(TaskDialogIcon mainIcon, string mainInstruction)
        {
            // All overloads pass None as the default button and null for unused parts. They end in
            // the option-based Show, so defaults are applied in one place.
            this.Show(null, mainIcon, mainInstruction, null, null, null, null, null, TaskDialogCommonButton.None);
        }

        /// <summary>
        /// Shows a task dialog with the specified icon, main instruction and content.
        /// </summary>
        /// <param name="mainIcon">The main icon.</param>
        /// <param name="mainInstruction">The main instruction.</param>
        /// <param name="content">The content.</param>
        public void Show(TaskDialogIcon mainIcon, string mainInstruction, string content)
        {
            this.Show(null, mainIcon, mainInstruction, content, null, null, null, null, TaskDialogCommonButton.None);
        }

        /// <summary>
        /// Shows a task dialog with the specified main icon, main instruction, content and command links.
        /// </summary>
        /// <param name="mainIcon">The main icon.</param>
        /// <param name="mainInstruction">The main instruction.</param>
        /// <param name="content">The content.</param>
        /// <param name="commandLinks">The command links to use.</param>
        public TaskDialogResult Show(TaskDialogIcon mainIcon, string mainInstruction, string content, IEnumerable<TaskDialogCustomButton> commandLinks)
        {
            return this.Show(null, mainIcon, mainInstruction, content, null, commandLinks, null, null, TaskDialogCommonButton.None);
        }

        /// <summary>
        /// Shows a task dialog with the specified main icon, main instruction, content, command links and default command link.
        /// </summary>
        /// <param name="mainIcon">The main icon.</param>
        /// <param name="mainInstruction">The main instruction.</param>
        /// <param name="content">The content.</param>
        /// <param name="commandLinks">The command links to use.</param>
        /// <param name="defaultCommandLink">The default command link.</param>
        public TaskDialogResult Show(TaskDialogIcon mainIcon, string mainInstruction, string content, IEnumerable<TaskDialogCustomButton> commandLinks, TaskDialogCustomButton defaultCommandLink)
        {
            return this.Show(null, mainIcon, mainInstruction, content, null, commandLinks, defaultCommandLink, null, TaskDialogCommonButton.None);
        }

        /// <summary>
        /// Shows a task dialog with the specified main icon, main instruction, content and using the specified common buttons.
        /// </summary>
        /// <param name="mainIcon">The main icon.</param>
        /// <param name="mainInstruction">The main instruction.</param>
        /// <param name="content">The content.</param>
        /// <param name="buttons">The buttons.</param>
        /// <param name="defaultButton">The default button.</param>
        public TaskDialogResult Show(TaskDialogIcon mainIcon, string mainInstruction, string content, IEnumerable<TaskDialogCommonButton> buttons, TaskDialogCommonButton defaultButton)
        {
            return this.Show(null, mainIcon, mainInstruction, content, null, null, null, buttons, defaultButton);
        }

        /// <summary>
        /// Shows an expandable task dialog with the default buttons.
        /// </summary>
        /// <param name="mainIcon">The main icon.</param>
        /// <param name="mainInstruction">The main instruction.</param>
        /// <param name="content">The content.</param>
        /// <param name="expandedInformation">The expanded information.</param>
        public void Show(TaskDialogIcon mainIcon, string mainInstruction, string content, string expandedInformation)
        {
            this.Show(null, mainIcon, mainInstruction, content, expandedInformation, null, null, null, TaskDialogCommonButton.None);
        }

        /// <summary>
        /// Shows an expandable task dialog with the specified command links.
        /// </summary>
        /// <param name="mainIcon">The main icon.</param>
        /// <param name="mainInstruction">The main instruction.</param>
        /// <param name="content">The content.</param>
        /// <param name="expandedInformation">The expanded information.</param>
        /// <param name="commandLinks">The command links to use.</param>
        public TaskDialogResult Show(TaskDialogIcon mainIcon, string mainInstruction, string content, string expandedInformation, IEnumerable<TaskDialogCustomButton> commandLinks)
        {
            return this.Show(null, mainIcon, mainInstruction, content, expandedInformation, commandLinks, null, null, TaskDialogCommonButton.None);
        }

        /// <summary>
        /// Shows an expandable task dialog with the specified command links and designates the default command link.
        /// </summary>
        /// <param name="mainIcon">The main icon.</param>
        /// <param name="mainInstruction">The main instruction.</param>
        /// <param name="content">The content.</param>
        /// <param name="expandedInformation">The expanded information.</param>
        /// <param name="commandLinks">The command links to use.</param>
        /// <param name="defaultCommandLink">The default command link.</param>
        public TaskDialogResult Show(TaskDialogIcon mainIcon, string mainInstruction, string content, string expandedInformation, IEnumerable<TaskDialogCustomButton> commandLinks, TaskDialogCustomButton defaultCommandLink)
        {
            return this.Show(null, mainIcon, mainInstruction, content, expandedInformation, commandLinks, defaultCommandLink, null, TaskDialogCommonButton.None);
        }

        /// <summary>
        /// Shows an expandable task dialog using the specified common buttons.
        /// </summary>
        /// <param name="mainIcon">The main icon.</param>
        /// <param name="mainInstruction">The main instruction.</param>
        /// <param name="content">The content.</param>
        /// <param name="expandedInformation">The expanded information.</param>
        /// <param name="buttons">The buttons.</param>
        /// <param name="defaultButton">The default button.</param>
        public TaskDialogResult Show(TaskDialogIcon mainIcon, string mainInstruction, string content, string expandedInformation, IEnumerable<TaskDialogCommonButton> buttons, TaskDialogCommonButton defaultButton)
        {
            return this.Show(null, mainIcon, mainInstruction, content, expandedInformation, null, null, buttons, defaultButton);
        }

        /// <summary>
        /// Shows an expandable task dialog with the specified command links and common buttons.
        /// </summary>
        /// <param name="mainIcon">The main icon.</param>
        /// <param name="mainInstruction">The main instruction.</param>
        /// <param name="content">The content.</param>
        /// <param name="expandedInformation">The expanded information.</param>
        /// <param name="commandLinks">The command links to use.</param>
        /// <param name="defaultCommandLink">The default command link.</param>
        /// <param name="buttons">The buttons.</param>
        /// <param name="defaultButton">The default button.</param>
        public TaskDialogResult Show(TaskDialogIcon mainIcon, string mainInstruction, string content, string expandedInformation, IEnumerable<TaskDialogCustomButton> commandLinks, TaskDialogCustomButton defaultCommandLink, IEnumerable<TaskDialogCommonButton> buttons, TaskDialogCommonButton defaultButton)
        {
            // The overloads without a handle pass IntPtr.Zero, which Show replaces with the main
            // window handle.
            return this.Show(IntPtr.Zero, null, mainIcon, mainInstruction, content, expandedInformation, commandLinks, defaultCommandLink, buttons, defaultButton);
        }

        /// <summary>
        /// Shows a task dialog with the specified title, icon, main instruction and specified owner window.
        /// </summary>
        /// <param name="ownerWindowHandle">The owner window handle.</param>
        /// <param name="title">The title.</param>
        /// <param name="mainIcon">The main icon.</param>
        /// <param name="mainInstruction">The main instruction.</param>
        public void Show(IntPtr ownerWindowHandle, string title, TaskDialogIcon mainIcon, string mainInstruction)
        {
            this.Show(ownerWindowHandle, title, mainIcon, mainInstruction, null, null, null, null, null, TaskDialogCommonButton.None);
        }

        /// <summary>
        /// Shows a task dialog with the specified title, icon, main instruction, content and specified owner window.
        /// </summary>
        /// <param name="ownerWindowHandle">The owner window handle.</param>
        /// <param name="title">The title.</param>
        /// <param name="mainIcon">The main icon.</param>
        /// <param name="mainInstruction">The main instruction.</param>
        /// <param name="content">The content.</param>
        public void Show(IntPtr ownerWindowHandle, string title, TaskDialogIcon mainIcon, string mainInstruction, string content)
        {
            this.Show(ownerWindowHandle, title, mainIcon, mainInstruction, content, null, null, null, null, TaskDialogCommonButton.None);
        }

        /// <summary>
        /// Shows a task dialog with the specified title, icon, main instruction, content, command links and specified owner window.
        /// </summary>
        /// <param name="ownerWindowHandle">The owner window handle.</param>
        /// <param name="title">The title.</param>
        /// <param name="mainIcon">The main icon.</param>
        /// <param name="mainInstruction">The main instruction.</param>
        /// <param name="content">The content.</param>
        /// <param name="commandLinks">The command links to use.</param>
        public TaskDialogResult Show(IntPtr ownerWindowHandle, string title, TaskDialogIcon mainIcon, string mainInstruction, string content, IEnumerable<TaskDialogCustomButton> commandLinks)
        {
            return this.Show(ownerWindowHandle, title, mainIcon, mainInstruction, content, null, commandLinks, null, null, TaskDialogCommonButton.None);
        }

        /// <summary>
        /// Shows a task dialog with the specified title, icon, main instruction, content, command links, default command link and specified owner window.
        /// </summary>
        /// <param name="ownerWindowHandle">The owner window handle.</param>
        /// <param name="title">The title.</param>
        /// <param name="mainIcon">The main icon.</param>
        /// <param name="mainInstruction">The main instruction.</param>
        /// <param name="content">The content.</param>
        /// <param name="commandLinks">The command links to use.</param>
        /// <param name="defaultCommandLink">The default command link.</param>
        public TaskDialogResult Show(IntPtr ownerWindowHandle, string title, TaskDialogIcon mainIcon, string mainInstruction, string content, IEnumerable<TaskDialogCustomButton> commandLinks, TaskDialogCustomButton defaultCommandLink)
        {
            return this.Show(ownerWindowHandle, title, mainIcon, mainInstruction, content, null, commandLinks, defaultCommandLink, null, TaskDialogCommonButton.None);
        }

        /// <summary>
        /// Shows a task dialog with the specified title, icon, main instruction, content, command links and specified owner window.
        /// </summary>
        /// <param name="ownerWindowHandle">The owner window handle.</param>
        /// <param name="title">The title.</param>
        /// <param name="mainIcon">The main icon.</param>
        /// <param name="mainInstruction">The main instruction.</param>
        /// <param name="content">The content.</param>
        /// <param name="buttons">The buttons.</param>
        /// <param name="defaultButton">The default button.</param>
        public TaskDialogResult Show(IntPtr ownerWindowHandle, string title, TaskDialogIcon mainIcon, string mainInstruction, string content, IEnumerable<TaskDialogCommonButton> buttons, TaskDialogCommonButton defaultButton)
        {
            return this.Show(ownerWindowHandle, title, mainIcon, mainInstruction, content, null, null, null, buttons, defaultButton);
        }

        /// <summary>
        /// Shows a task dialog with the specified title, icon, main instruction, content, expanded information and specified owner window.
        /// </summary>
        /// <param name="ownerWindowHandle">The owner window handle.</param>
        /// <param name="title">The title.</param>
        /// <param name="mainIcon">The main icon.</param>
        /// <param name="mainInstruction">The main instruction.</param>
        /// <param name="content">The content.</param>
        /// <param name="expandedInformation">The expanded information.</param>
        public void Show(IntPtr ownerWindowHandle, string title, TaskDialogIcon mainIcon, string mainInstruction, string content, string expandedInformation)
        {
            this.Show(ownerWindowHandle, title, mainIcon, mainInstruction, content, expandedInformation, null, null, null, TaskDialogCommonButton.None);
        }

        /// <summary>
        /// Shows an expandable task dialog with the specified title, icon, main instruction, content, command links and specified owner window.
        /// </summary>
        /// <param name="ownerWindowHandle">The owner window handle.</param>
        /// <param name="title">The title.</param>
        /// <param name="mainIcon">The main icon.</param>
        /// <param name="mainInstruction">The main instruction.</param>
        /// <param name="content">The content.</param>
        /// <param name="expandedInformation">The expanded information.</param>
        /// <param name="commandLinks">The command links to use.</param>
        public TaskDialogResult Show(IntPtr ownerWindowHandle, string title, TaskDialogIcon mainIcon, string mainInstruction, string content, string expandedInformation, IEnumerable<TaskDialogCustomButton> commandLinks)
        {
            return this.Show(ownerWindowHandle, title, mainIcon, mainInstruction, content, expandedInformation, commandLinks, null, null, TaskDialogCommonButton.None);
        }

        /// <summary>
        /// Shows an expandable task dialog with the specified title, icon, main instruction, content, command links, default command link and specified owner window.
        /// </summary>
        /// <param name="ownerWindowHandle">The owner window handle.</param>
        /// <param name="title">The title.</param>
        /// <param name="mainIcon">The main icon.</param>
        /// <param name="mainInstruction">The main instruction.</param>
        /// <param name="content">The content.</param>
        /// <param name="expandedInformation">The expanded information.</param>
        /// <param name="commandLinks">The command links to use.</param>
        /// <param name="defaultCommandLink">The default command link.</param>
        public TaskDialogResult Show(IntPtr ownerWindowHandle, string title, TaskDialogIcon mainIcon, string mainInstruction, string content, string expandedInformation, IEnumerable<TaskDialogCustomButton> commandLinks, TaskDialogCustomButton defaultCommandLink)
        {
            return this.Show(ownerWindowHandle, title, mainIcon, mainInstruction, content, expandedInformation, commandLinks, defaultCommandLink, null, TaskDialogCommonButton.None);
        }

        /// <summary>
        /// Shows an expandable task dialog with the specified title, icon, main instruction, buttons and specified owner window.
        /// </summary>
        /// <param name="ownerWindowHandle">The owner window handle.</param>
        /// <param name="title">The title.</param>
        /// <param name="mainIcon">The main icon.</param>
        /// <param name="mainInstruction">The main instruction.</param>
        /// <param name="content">The content.</param>
        /// <param name="expandedInformation">The expanded information.</param>
        /// <param name="buttons">The buttons.</param>
        /// <param name="defaultButton">The default button.</param>
        public TaskDialogResult Show(IntPtr ownerWindowHandle, string title, TaskDialogIcon mainIcon, string mainInstruction, string content, string expandedInformation, IEnumerable<TaskDialogCommonButton> buttons, TaskDialogCommonButton defaultButton)
        {
            return this.Show(ownerWindowHandle, title, mainIcon, mainInstruction, content, expandedInformation, null, null, buttons, defaultButton);
        }

        /// <summary>
        /// Shows an expandable task dialog with the specified title, icon, main instruction, content specified rich content, buttons and specified owner window.
        /// </summary>
        /// <param name="ownerWindowHandle">The owner window handle.</param>
        /// <param name="title">The title.</param>
        /// <param name="mainIcon">The main icon.</param>
        /// <param name="mainInstruction">The main instruction.</param>
        /// <param name="content">The content.</param>
        /// <param name="expandedInformation">The expanded information.</param>
        /// <param name="commandLinks">The command links to use.</param>
        /// <param name="defaultCommandLink">The default command link.</param>
        /// <param name="buttons">The buttons.</param>
        /// <param name="defaultButton">The default button.</param>
        public TaskDialogResult Show(IntPtr ownerWindowHandle, string title, TaskDialogIcon mainIcon, string mainInstruction, string content, string expandedInformation, IEnumerable<TaskDialogCustomButton> commandLinks, TaskDialogCustomButton defaultCommandLink, IEnumerable<TaskDialogCommonButton> buttons, TaskDialogCommonButton defaultButton)
        {
            // Title may be null or whitespace here; Show then substitutes DefaultWindowTitle. Null
            // button sequences become empty collections in the options constructor.
            var options = new TaskDialogOptions(commandLinks, buttons)
            {
                Title = title,
                MainIcon = mainIcon,
                MainInstruction = mainInstruction,
                Content = content,
                ExpandedInformation = expandedInformation,
                DefaultCommandLink = defaultCommandLink,
                DefaultButton = defaultButton,
            };

            return this.Show(options, ownerWindowHandle);
        }

        /// <summary>
        /// Shows a task dialog with the specified title, icon and main instruction.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="mainIcon">The main icon.</param>
        /// <param name="mainInstruction">The main instruction.</param>
        public void Show(string title, TaskDialogIcon mainIcon, string mainInstruction)
        {
            this.Show(title, mainIcon, mainInstruction, null, null, null, null, null, TaskDialogCommonButton.None);
        }

        /// <summary>
        /// Shows a task dialog with the specified title, icon, main instruction and content.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="mainIcon">The main icon.</param>
        /// <param name="mainInstruction">The main instruction.</param>
        /// <param name="content">The content.</param>
        public void Show(string title, TaskDialogIcon mainIcon, string mainInstruction, string content)
        {
            this.Show(title, mainIcon, mainInstruction, content, null, null, null, null, TaskDialogCommonButton.None);
        }

        /// <summary>
        /// Shows a task dialog with the specified title, icon, main instruction, content and command links.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="mainIcon">The main icon.</param>
        /// <param name="mainInstruction">The main instruction.</param>
        /// <param name="content">The content.</param>
        /// <param name="commandLinks">The command links to use.</param>
        public TaskDialogResult Show(string title, TaskDialogIcon mainIcon, string mainInstruction, string content, IEnumerable<TaskDialogCustomButton> commandLinks)
        {
            return this.Show(title, mainIcon, mainInstruction, content, null, commandLinks, null, null, TaskDialogCommonButton.None);
        }

        /// <summary>
        /// Shows a task dialog with the specified title, icon, main instruction, content, command links and designates the default command link.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="mainIcon">The main icon.</param>
        /// <param name="mainInstruction">The main instruction.</param>
        /// <param name="content">The content.</param>
        /// <param name="commandLinks">The command links to use.</param>
        /// <param name="defaultCommandLink">The default command link.</param>
        public TaskDialogResult Show(string title, TaskDialogIcon mainIcon, string mainInstruction, string content, IEnumerable<TaskDialogCustomButton> commandLinks, TaskDialogCustomButton defaultCommandLink)
        {
            return this.Show(title, mainIcon, mainInstruction, content, null, commandLinks, defaultCommandLink, null, TaskDialogCommonButton.None);
        }

        /// <summary>
        /// Shows a task dialog with the specified title, icon, main instruction, content and command links.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="mainIcon">The main icon.</param>
        /// <param name="mainInstruction">The main instruction.</param>
        /// <param name="content">The content.</param>
        /// <param name="buttons">The buttons.</param>
        /// <param name="defaultButton">The default button.</param>
        public TaskDialogResult Show(string title, TaskDialogIcon mainIcon, string mainInstruction, string content, IEnumerable<TaskDialogCommonButton> buttons, TaskDialogCommonButton defaultButton)
        {
            return this.Show(title, mainIcon, mainInstruction, content, null, null, null, buttons, defaultButton);
        }

        /// <summary>
        /// Shows a task dialog with the specified title, icon, main instruction, content and expanded information.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="mainIcon">The main icon.</param>
        /// <param name="mainInstruction">The main instruction.</param>
        /// <param name="content">The content.</param>
        /// <param name="expandedInformation">The expanded information.</param>
        public void Show(string title, TaskDialogIcon mainIcon, string mainInstruction, string content, string expandedInformation)
        {
            this.Show(title, mainIcon, mainInstruction, content, expandedInformation, null, null, null, TaskDialogCommonButton.None);
        }

        /// <summary>
        /// Shows a task dialog with the specified title, icon, main instruction, content, expanded information and command links.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="mainIcon">The main icon.</param>
        /// <param name="mainInstruction">The main instruction.</param>
        /// <param name="content">The content.</param>
        /// <param name="expandedInformation">The expanded information.</param>
        /// <param name="commandLinks">The command links to use.</param>
        public TaskDialogResult Show(string title, TaskDialogIcon mainIcon, string mainInstruction, string content, string expandedInformation, IEnumerable<TaskDialogCustomButton> commandLinks)
        {
            return this.Show(title, mainIcon, mainInstruction, content, expandedInformation, commandLinks, null, null, TaskDialogCommonButton.None);
        }

        /// <summary>
        /// Shows a task dialog with the specified title, icon, main instruction, content, expanded information, command links and designates the default command link.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="mainIcon">The main icon.</param>
        /// <param name="mainInstruction">The main instruction.</param>
        /// <param name="content">The content.</param>
        /// <param name="expandedInformation">The expanded information.</param>
        /// <param name="commandLinks">The command links to use.</param>
        /// <param name="defaultCommandLink">The default command link.</param>
        public TaskDialogResult Show(string title, TaskDialogIcon mainIcon, string mainInstruction, string content, string expandedInformation, IEnumerable<TaskDialogCustomButton> commandLinks, TaskDialogCustomButton defaultCommandLink)
        {
            return this.Show(title, mainIcon, mainInstruction, content, expandedInformation, commandLinks, defaultCommandLink, null, TaskDialogCommonButton.None);
        }

        /// <summary>
        /// Shows a task dialog with the specified title, icon, main instruction, content, expanded information and expanded information.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="mainIcon">The main icon.</param>
        /// <param name="mainInstruction">The main instruction.</param>
        /// <param name="content">The content.</param>
        /// <param name="expandedInformation">The expanded information.</param>
        /// <param name="buttons">The buttons.</param>
        /// <param name="defaultButton">The default button.</param>
        public TaskDialogResult Show(string title, TaskDialogIcon mainIcon, string mainInstruction, string content, string expandedInformation, IEnumerable<TaskDialogCommonButton> buttons, TaskDialogCommonButton defaultButton)
        {
            return this.Show(title, mainIcon, mainInstruction, content, expandedInformation, null, null, buttons, defaultButton);
        }

        /// <summary>
        /// Shows a task dialog with the specified title, icon, main instruction, content, expanded information rich content and expanded information.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="mainIcon">The main icon.</param>
        /// <param name="mainInstruction">The main instruction.</param>
        /// <param name="content">The content.</param>
        /// <param name="expandedInformation">The expanded information.</param>
        /// <param name="commandLinks">The command links to use.</param>
        /// <param name="defaultCommandLink">The default command link.</param>
        /// <param name="buttons">The buttons.</param>
        /// <param name="defaultButton">The default button.</param>
        public TaskDialogResult Show(string title, TaskDialogIcon mainIcon, string mainInstruction, string content, string expandedInformation, IEnumerable<TaskDialogCustomButton> commandLinks, TaskDialogCustomButton defaultCommandLink, IEnumerable<TaskDialogCommonButton> buttons, TaskDialogCommonButton defaultButton)
        {
            return this.Show(IntPtr.Zero, title, mainIcon, mainInstruction, content, expandedInformation, commandLinks, defaultCommandLink, buttons, defaultButton);
        }

        /// <summary>
        /// Shows a task dialog using the specified options.
        /// </summary>
        /// <param name="options">The options to use for the task dialog.</param>
        public TaskDialogResult Show(TaskDialogOptions options)
        {
            // A zero owner resolves to the main window.
            return this.Show(options, IntPtr.Zero);
        }

        /// <summary>
        /// Shows a task dialog using the specified options and owner window.
        /// </summary>
        /// <param name="options">The options to use for the task dialog.</param>
        /// <param name="ownerWindowHandle">The owner window handle.</param>
        public TaskDialogResult Show(TaskDialogOptions options, IntPtr ownerWindowHandle)
        {
            // A dialog with no buttons at all would give the user no way to dismiss it. Close is
            // added and cancellation is allowed. This changes the caller's options object, so
            // reusing it later keeps the added Close button.
            if (!options.CustomButtons.Any() && !options.CommonButtons.Any())
            {
                options.CommonButtons.Add(TaskDialogCommonButton.Close);
                options.AllowCancellation = true;
            }

            var dlgOptions = new WindowsTaskDialog.TaskDialog()
            {
                WindowTitle = options.Title,
                MainIcon = options.MainIcon.AsWindowsTaskDialogIcon(),
                MainInstruction = options.MainInstruction,
                Content = options.Content,
                ExpandedInformation = options.ExpandedInformation,
                ExpandedByDefault = options.IsExpanded,
                CommonButtons = options.CommonButtons.AsWindowsTaskDialogCommonButtons(),
            };

            // A caller-supplied title wins. Only a null or whitespace title falls back to the
            // application default.
            if (dlgOptions.WindowTitle.IsNullOrWhiteSpace())
            {
                dlgOptions.WindowTitle = this.applicationContext.DefaultWindowTitle;
            }

            // Starts from the common default button's native id. If a custom button matches
            // DefaultCommandLink in the loop below, it overrides this value.
            int defaultButtonValue = WindowsTaskDialogExtensions.NativeButtonIds.TryGetValue(options.DefaultButton.AsWindowsTaskDialogCommonButtons(), out int defaultButtonId) ? defaultButtonId : 0;
            var customButtonMappings = new Dictionary<int, TaskDialogCustomButton>();
            var winTaskDlgButtons = new List<WindowsTaskDialog.TaskDialogButton>();

            // Custom buttons get ids 1000, 1001, and so on, in list order. For example, three
            // links get 1000, 1001 and 1002. The ids start well above the native common button
            // result values, so a returned id can be told apart from a common button.
            int customButtonValue = 1000;
            foreach (TaskDialogCustomButton btn in options.CustomButtons)
            {
                // Dictionary.Add throws on a duplicate key. That cannot happen here, because each
                // id is used once.
                customButtonMappings.Add(customButtonValue, btn);

                var winButton = new WindowsTaskDialog.TaskDialogButton(customButtonValue, btn.Text);
                winTaskDlgButtons.Add(winButton);

                // Compared by reference. A different instance with the same text is not treated as
                // the default.
                if (btn == options.DefaultCommandLink)
                {
                    defaultButtonValue = customButtonValue;
                }

                customButtonValue++;
            }

            dlgOptions.Buttons = winTaskDlgButtons.ToArray();
            // Command links are only requested when there is at least one custom button. Otherwise
            // the flag would style nothing.
            dlgOptions.UseCommandLinks = options.UseCommandLinks && options.CustomButtons.Any();
            dlgOptions.DefaultButton = defaultButtonValue;
            dlgOptions.AllowDialogCancellation = options.AllowCancellation;

            // A dialog with only Yes and No buttons cannot be closed by the user unless
            // cancellation is allowed. Allow it here and report a cancellation as No.
            TaskDialogCommonButton? commonButtonForClosing = null;

            // The Yes/No substitution is skipped when command links are shown, or when
            // cancellation was already requested.
            if (!dlgOptions.AllowDialogCancellation
                && !dlgOptions.UseCommandLinks)
            {
                // This is an exact match: only a dialog with Yes and No and no other common button
                // qualifies. A set such as Yes | No | Cancel already has its own Cancel.
                if (dlgOptions.CommonButtons == (WindowsTaskDialog.TaskDialogCommonButtons.Yes | WindowsTaskDialog.TaskDialogCommonButtons.No))
                {
                    dlgOptions.AllowDialogCancellation = true;
                    commonButtonForClosing = TaskDialogCommonButton.No;
                }
            }

            // Resolved after all other options are set, just before showing. The dialog is then
            // owned by the host's main window when no owner was given.
            if (ownerWindowHandle == IntPtr.Zero)
            {
                ownerWindowHandle = this.applicationContext.GetMainWindowHandle();
            }

            // Blocks until the user picks a button or cancels. The returned int is either a custom
            // id from 1000 upward or a native common button id.
            int mappedResult = dlgOptions.Show(ownerWindowHandle);

            TaskDialogResult winTdResult;
            // Custom ids are checked first. Anything not in the mapping is treated as a native
            // common button result.
            if (customButtonMappings.ContainsKey(mappedResult))
            {
                winTdResult = new TaskDialogResult(customButtonMappings[mappedResult]);
            }
            else if (WindowsTaskDialogExtensions.NativeButtonIds.Values.Contains(mappedResult))
            {
                WindowsTaskDialog.TaskDialogCommonButtons commonValue = WindowsTaskDialogExtensions.NativeButtonIds.First(x => x.Value == mappedResult).Key;

                // A cancel on a Yes/No-only dialog (for example Escape or the close box) comes
                // back as Cancel. Here it is reported as No, so callers see only the buttons they
                // offered.
                if (commonValue == WindowsTaskDialog.TaskDialogCommonButtons.Cancel
                    && commonButtonForClosing.HasValue)
                {
                    commonValue = commonButtonForClosing.Value.AsWindowsTaskDialogCommonButtons();
                }

                // The converted value is always a single flag here, so the conversion to the
                // service enum hits one of its cases.
                winTdResult = new TaskDialogResult(commonValue.AsTaskDialogCommonButton());
            }
            else
            {
                throw new NotImplementedException();
            }

            return winTdResult;
        }
    }
}
