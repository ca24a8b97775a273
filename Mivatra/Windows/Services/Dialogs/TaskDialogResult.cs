using System;

namespace Mivatra.Windows.Services.Dialogs
{

    /// <summary>
    /// Represents the result of a <see cref="TaskDialogService"/> Show method call.
    /// </summary>
    public class TaskDialogResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TaskDialogResult"/> class.
        /// </summary>
        /// <param name="button">The common button the user clicked.</param>
        public TaskDialogResult(TaskDialogCommonButton button)
        {
            // Results are created for either a common button or a custom button. A result built
            // here leaves CustomButton null, so callers can test CustomButton for null first.
            this.Button = button;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskDialogResult"/> class.
        /// </summary>
        /// <param name="customButton">The custom button the user clicked.</param>
        /// <exception cref="System.ArgumentNullException">customButton</exception>
        public TaskDialogResult(TaskDialogCustomButton customButton)
        {
            // A custom-button result with a null button would be indistinguishable from a
            // common-button result, so null is rejected. Button then holds the enum's default
            // value.
            if (customButton == null)
            {
                throw new ArgumentNullException("customButton");
            }

            this.CustomButton = customButton;
        }

        /// <summary>
        /// Gets the common button the user clicked.
        /// </summary>
        /// <value>
        /// The button.
        /// </value>
        public TaskDialogCommonButton Button { get; private set; }

        /// <summary>
        /// Gets the custom dialog button the user clicked.
        /// </summary>
        /// <value>
        /// The custom button the user clicked.
        /// </value>
        public TaskDialogCustomButton CustomButton { get; private set; }
    }
}
