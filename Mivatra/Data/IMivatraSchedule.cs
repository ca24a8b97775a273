/*
 * The header of a fan schedule (project, builder, contractor, quote and revision) plus its
 * read-only list of fans.
 */
using System.Collections.Generic;

namespace Mivatra.Data
{
    public interface IMivatraSchedule
    {
        string BuilderName { get; }
        string ContractorName { get; }
        IReadOnlyList<IFanInfo> Fans { get; }
        string ProjectName { get; }
        string QuoteDate { get; }
        string QuoteNumber { get; }
        string Revision { get; }
    }
}
