using System;

namespace Mivatra.Windows.Services.Dialogs
{
    /// <summary>
    /// Represens a message info.
    /// </summary>
    public class MessageDisplayInfo : IMessageDisplayInfo
    {
        //
        // Constructors
        //

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageDisplayInfo"/> class.
        /// </summary>
        /// <param name="summary">The message summary.</param>
        /// <param name="message">The message.</param>
        /// <param name="additionalInfo">The additional information.</param>
        /// <param name="exception">The exception.</param>
        /// <exception cref="System.ArgumentException">
        /// summary cannot be null or whitespace - summary
        /// or
        /// message cannot be null or whitespace - message
        /// </exception>
        public MessageDisplayInfo(string summary, string message, string additionalInfo, Exception exception)
        {
            // Summary and message are mandatory because they become the main instruction and
            // content of the dialog. Additional info and the exception are optional and may stay
            // null.
            if (summary.IsNullOrWhiteSpace())
            {
                throw new ArgumentException("summary cannot be null or whitespace", "summary");
            }

            if (message.IsNullOrWhiteSpace())
            {
                throw new ArgumentException("message cannot be null or whitespace", "message");
            }

            // The values are fixed at construction. The private setters keep an instance unchanged
            // after it is handed to a dialog service.
            this.Summary = summary;
            this.Message = message;
            this.AdditionalInfo = additionalInfo;
            this.Exception = exception;
        }

        /// <summary>
        /// Gets the additional information.
        /// </summary>
        /// <value>
        /// The additional information.
        /// </value>
        public string AdditionalInfo { get; private set; }
        
        /// <summary>
        /// Gets the exception.
        /// </summary>
        /// <value>
        /// The exception.
        /// </value>
        public Exception Exception { get; private set; }
        
        /// <summary>
        /// Gets the message.
        /// </summary>
        /// <value>
        /// The message.
        /// </value>
        public string Message { get; private set; }
        
        /// <summary>
        /// Gets the message summary.
        /// </summary>
        /// <value>
        /// The message summary.
        /// </value>
        public string Summary { get; private set; }
    }
}
