/*
 * Holds project header fields and the fans of one quote. The concrete Fans list is mutable so the
 * reader can fill it. The interface sees a read-only wrapper over that same list, so fans added
 * later show through it.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace Mivatra.Data
{
	public class MivatraSchedule : IMivatraSchedule
	{
		#region Fields

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly IReadOnlyList<IFanInfo> fansReadOnly;

		#endregion Fields

		#region Constructors

		public MivatraSchedule()
		{
			Fans = new List<FanInfo>();
			// AsReadOnly wraps the list rather than copying it, so the wrapper is created once and
			// stays current.
			fansReadOnly = Fans.AsReadOnly();
		}

		#endregion Constructors

		#region Properties

		public string BuilderName { get; set; }

		public string ContractorName { get; set; }

		public List<FanInfo> Fans { get; }

		/// <summary>
		/// The explicit implementation hides the mutable list from interface users. IReadOnlyList
		/// covariance lets the FanInfo wrapper be exposed as IFanInfo.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		IReadOnlyList<IFanInfo> IMivatraSchedule.Fans => fansReadOnly;

		public string ProjectName { get; set; }

		public string QuoteDate { get; set; }

		public string QuoteNumber { get; set; }

		public string Revision { get; set; }

		#endregion Properties
	}
}
