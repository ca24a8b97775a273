using System;

namespace Mivatra.Windows.Services.Dialogs
{
    /// <summary>
    /// Represents a task dialog custom (user defined) button.
    /// </summary>
    public class TaskDialogCustomButton
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TaskDialogCustomButton"/> class.
        /// </summary>
        /// <param name="text">The button display text.</param>
        /// <exception cref="System.ArgumentException">text cannot be null or whitespace - text</exception>
        public TaskDialogCustomButton(string text)
        {
            // The text is the only label of the button, so empty or whitespace text is rejected.
            // Buttons are later matched by reference, not by text, so two buttons with equal text
            // remain distinct.
            if (text.IsNullOrWhiteSpace())
            {
                throw new ArgumentException("text cannot be null or whitespace", "text");
            }

            this.Text = text;
        }

        /// <summary>
        /// Gets the display text for this button.
        /// </summary>
        /// <value>
        /// The button display text.
        /// </value>
        public string Text { get; private set; }
    }
}
