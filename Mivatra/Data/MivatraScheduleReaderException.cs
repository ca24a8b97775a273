/*
 * Exception that MivatraScheduleReader throws when the XML has no top-level Project element. It
 * provides the usual message and inner-exception constructors and supports serialization.
 */
using System;
using System.Runtime.Serialization;

namespace Mivatra.Data
{
    /// <summary>
    /// [Serializable] and the protected constructor let instances be serialized and rebuilt, for
    /// example across AppDomain boundaries.
    /// </summary>
    [Serializable]
	public class MivatraScheduleReaderException : Exception
	{
		#region Constructors

		public MivatraScheduleReaderException()
		{ }

		public MivatraScheduleReaderException(String message)
			: base(message)
		{ }

		public MivatraScheduleReaderException(String message, Exception inner)
			: base(message, inner)
		{ }

		/// <summary>
		/// Deserialization constructor
		/// </summary>
		protected MivatraScheduleReaderException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }

		#endregion Constructors
	}
}
