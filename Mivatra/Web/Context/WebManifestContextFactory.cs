/*
 * Creates WebManifestContext objects. Each one gets its own new HttpClient with a 30-second
 * timeout and shares the factory's configuration and logger.
 */
using System;
using System.Net.Http;
using Serilog;

using Mivatra.Logging.Serilog;
using Mivatra.Web.Configuration;

namespace Mivatra.Web.Context
{
    public class WebManifestContextFactory : IWebManifestContextFactory
    {
        private readonly IMivatraWebConfiguration configuration;
        private readonly ILogger logger;

        public WebManifestContextFactory(IMivatraWebConfiguration configuration, ILogger logger)
        {
            this.configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
            this.logger = logger?.ForContextEx<WebManifestContextFactory>() ?? throw new ArgumentNullException(nameof(logger));
        }

        private HttpClient CreateHttpClient()
        {
            var httpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

            logger.Debug("HttpClient Created - Timeout: {Timeout}", httpClient.Timeout);

            return httpClient;
        }

        public WebManifestContext CreateWebManifestContext()
        {
            // The logger passed on carries the factory's source name. The context's constructor
            // tags it again with its own type name.
            return new WebManifestContext(CreateHttpClient(), configuration, logger);
        }
    }
}
