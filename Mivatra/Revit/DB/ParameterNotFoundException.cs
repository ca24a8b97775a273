/*
 * Serializable exception with the standard constructors: none, a message, a message with an inner
 * exception, and the protected constructor that restores state from SerializationInfo.
 */
using System;
using System.Runtime.Serialization;

namespace Mivatra.Revit.DB
{
    [Serializable]
    public class ParameterNotFoundException : Exception
    {
        public ParameterNotFoundException()
        {
        }

        public ParameterNotFoundException(string message)
            : base(message)
        {
        }

        public ParameterNotFoundException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected ParameterNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
