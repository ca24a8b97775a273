/*
 * Produces a correlation id string asynchronously and accepts a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Mivatra.Logging
{
    internal interface ICorrelationIdGenerator
    {
        Task<string> GenerateCorrelationIdAsync(CancellationToken cancellationToken);
    }
}
