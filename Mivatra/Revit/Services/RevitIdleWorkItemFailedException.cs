/*
 * A custom exception type that adds no fields or behavior of its own; each constructor passes its
 * arguments unchanged to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace Mivatra.Revit.Services
{
    [Serializable]
    public class RevitIdleWorkItemFailedException : Exception
    {
        public RevitIdleWorkItemFailedException()
        {
        }

        public RevitIdleWorkItemFailedException(string message) : base(message)
        {
        }

        public RevitIdleWorkItemFailedException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Serialization constructor paired with the Serializable attribute; it lets the base
        /// Exception restore its state from the serialized data.
        /// </summary>
        protected RevitIdleWorkItemFailedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
