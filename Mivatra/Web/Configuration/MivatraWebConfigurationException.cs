/*
 * Exception for web configuration values that are missing or unusable, with the standard
 * constructor set.
 */
using System;

namespace Mivatra.Web.Configuration
{
    [Serializable]
    public class MivatraWebConfigurationException : Exception
    {
        public MivatraWebConfigurationException() { }

        public MivatraWebConfigurationException(string message) : base(message) { }

        public MivatraWebConfigurationException(string message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Used by the runtime formatter when the exception is deserialized.
        /// </summary>
        protected MivatraWebConfigurationException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }
    }
}
