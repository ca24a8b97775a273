/*
 * Fetches update details asynchronously; refresh defaults to false and cancellation is optional.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Mivatra.Windows.Updater
{
    public interface IUpdaterContext
    {
        Task<IUpdateInfo> GetUpdateInfoAsync(bool refresh = false, CancellationToken cancellationToken = default);
    }
}
