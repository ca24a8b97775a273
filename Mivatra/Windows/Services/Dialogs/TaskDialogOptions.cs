using System.Collections.Generic;
using System.Linq;

namespace Mivatra.Windows.Services.Dialogs
{
    /// <summary>
    /// Represents various properties to fully customize a Vista TaskDialog.
    /// </summary>
    public class TaskDialogOptions
    {
        //
        // Constructors
        //
        /// <summary>
        /// Initializes a new instance of the <see cref="TaskDialogOptions"/> class.
        /// </summary>
        public TaskDialogOptions()
            : this(null, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskDialogOptions"/> class.
        /// </summary>
        /// <param name="buttons">The standard buttons to use.</param>
        public TaskDialogOptions(IEnumerable<TaskDialogCommonButton> buttons)
            : this(null, buttons)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskDialogOptions"/> class.
        /// </summary>
        /// <param name="customButtons">The user-defined buttons to use.</param>
        public TaskDialogOptions(IEnumerable<TaskDialogCustomButton> customButtons)
            : this(customButtons, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskDialogOptions"/> class.
        /// </summary>
        /// <param name="customButtons">The user-defined buttons to use.</param>
        /// <param name="buttons">The standard buttons to use.</param>
        public TaskDialogOptions(IEnumerable<TaskDialogCustomButton> customButtons, IEnumerable<TaskDialogCommonButton> buttons)
        {
            // The inputs are copied, so later changes to the caller's sequences do not affect
            // these options. A null input becomes an empty collection, so the properties are never
            // null. The `?? new` branch only runs for a null input.
            this.CustomButtons = (customButtons != null ? customButtons.ToList() : null) ?? new List<TaskDialogCustomButton>();
            // Stored as a set, so a repeated common button appears once. For example, [Ok, Ok,
            // Cancel] becomes { Ok, Cancel }.
            this.CommonButtons = (buttons != null ? buttons.ToHashSet() : null) ?? new HashSet<TaskDialogCommonButton>();
            // Defaults to true, but command links are only actually used when custom buttons
            // exist. TaskDialogService ANDs this flag with CustomButtons.Any().
            this.UseCommandLinks = true;
        }


        //
        // Public properties
        //

        /// <summary>
        /// Gets or sets a value indicating whether the user can cancel the dialog.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the user can cancel the dialog; otherwise, <c>false</c>.
        /// </value>
        public bool AllowCancellation { get; set; }
        
        /// <summary>
        /// Gets the common buttons which will be displayed in the dialog via <see cref="TaskDialogOptions"/>.
        /// </summary>
        /// <value>
        /// The common buttons.
        /// </value>
        public HashSet<TaskDialogCommonButton> CommonButtons { get; private set; }

        /// <summary>
        /// Gets or sets the content of this task dialog.
        /// </summary>
        /// <value>
        /// The content of the task dialog.
        /// </value>
        public string Content { get; set; }

        /// <summary>
        /// Gets or sets the custom buttons (command links) of this task dialog.
        /// </summary>
        /// <value>
        /// The custom buttons of the task dialog.
        /// </value>
        public List<TaskDialogCustomButton> CustomButtons { get; private set; }

        /// <summary>
        /// Gets or sets the default button (will be displayed with focus).
        /// </summary>
        /// <value>
        /// The default button.
        /// </value>
        public TaskDialogCommonButton DefaultButton { get; set; }

        /// <summary>
        /// Gets or sets the default command link button.
        /// </summary>
        /// <value>
        /// The default command link button.
        /// </value>
        public TaskDialogCustomButton DefaultCommandLink { get; set; }

        /// <summary>
        /// Gets or sets the expanded information of this task dialog.
        /// </summary>
        /// <value>
        /// The expanded information of the task dialog.
        /// </value>
        public string ExpandedInformation { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the dialog is expanded by default.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the dialog is expanded by default; otherwise, <c>false</c>.
        /// </value>
        public bool IsExpanded { get; set; }

        /// <summary>
        /// Gets or sets the main icon of this task dialog.
        /// </summary>
        /// <value>
        /// The main icon of the task dialog.
        /// </value>
        public TaskDialogIcon MainIcon { get; set; }

        /// <summary>
        /// Gets or sets the main instruction of this task dialog.
        /// </summary>
        /// <value>
        /// The main instruction of the task dialog.
        /// </value>
        public string MainInstruction { get; set; }

        /// <summary>
        /// Gets or sets the title of this task dialog.
        /// If this value is <c>null</c>, the <see cref="IWindowsApplicationContext.DefaultWindowTitle"/>
        /// will be used.
        /// </summary>
        /// <value>
        /// The title of the task dialog.
        /// </value>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the custom buttons (command links) should be used instead of normal buttons.
        /// </summary>
        /// <value>
        ///   <c>true</c> if command links should be used instead of buttons; otherwise, <c>false</c>.
        /// </value>
        public bool UseCommandLinks { get; set; }
    }
}
