/*
 * Gets the manifest as XML. refresh defaults to false, and the cancellation token is optional.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Mivatra.Web.Context
{
    public interface IWebManifestContext
    {
        Task<XDocument> GetManifestAsync(bool refresh = false, CancellationToken cancellationToken = default);
    }
}
