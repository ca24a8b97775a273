/*
 * Creates a WebManifestContext.
 */
namespace Mivatra.Web.Context
{
    public interface IWebManifestContextFactory
    {
        WebManifestContext CreateWebManifestContext();
    }
}
