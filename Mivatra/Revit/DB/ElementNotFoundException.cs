/*
 * Exception raised when an element lookup by id finds nothing; the protected constructor lets it
 * be rebuilt during .NET serialization, as the Serializable attribute requires.
 */
using System;
using System.Runtime.Serialization;

namespace Mivatra.Revit.DB
{
    [Serializable]
    public class ElementNotFoundException : Exception
    {
        public ElementNotFoundException()
        {
        }

        public ElementNotFoundException(string message)
            : base(message)
        {
        }

        public ElementNotFoundException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected ElementNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
