using System;
using System.Threading;
using System.Threading.Tasks;
using Mivatra.Web.Context;

namespace Mivatra.Windows.Updater
{
    /// <summary>
    /// Reads the latest version from the web manifest, whose root element holds a Version and an
    /// UpdateUrl (absolute, or relative to the configured base URL). No manifest means no update.
    /// </summary>
    public class UpdaterContext : IUpdaterContext
    {
        private readonly IWebManifestContext webManifestContext;

        public UpdaterContext(IWebManifestContext webManifestContext)
        {
            this.webManifestContext = webManifestContext ?? throw new ArgumentNullException(nameof(webManifestContext));
        }

        public async Task<IUpdateInfo> GetUpdateInfoAsync(bool refresh = false, CancellationToken cancellationToken = default)
        {
            var manifest = await webManifestContext.GetManifestAsync(refresh, cancellationToken).ConfigureAwait(false);
            if (manifest is null) return null;

            return new UpdateInfo(Version.Parse((string)manifest.Root.Element("Version")), (string)manifest.Root.Element("UpdateUrl"));
        }
    }
}
