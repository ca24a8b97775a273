/*
 * Defines a serializable exception with the standard constructors, the protected one rebuilding an
 * instance during deserialization. Nothing shown here throws it.
 */
namespace Mivatra.Revit.Services
{
    using System;
    using System.Runtime;
    using System.Runtime.Serialization;
    using System.Security.Permissions;

    [Serializable]
    public class LoadTypeFailedException : Exception
    {
        public LoadTypeFailedException()
        {
        }

        public LoadTypeFailedException(string message) : base(message)
        {
        }

        public LoadTypeFailedException(string message, Exception inner) : base(message, inner)
        {
        }

        protected LoadTypeFailedException(
            SerializationInfo info,
            StreamingContext context) : base(info, context)
        {
        }
    }
}
