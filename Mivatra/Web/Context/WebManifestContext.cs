/*
 * Downloads an XML manifest over HTTP from the configured manifest URI and keeps it in memory.
 * GetManifestAsync returns the kept document unless none is held or a refresh is asked for. A 404
 * response yields null, and because null is stored, the next call downloads again. Other failing
 * statuses throw. Each download logs its steps with the Uri pushed onto Serilog's LogContext.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Serilog;
using Serilog.Context;

using Mivatra.Logging.Serilog;
using Mivatra.Web.Configuration;

namespace Mivatra.Web.Context
{
    public class WebManifestContext : IWebManifestContext
    {
        private readonly HttpClient client;
        private readonly IMivatraWebConfiguration configuration;
        private readonly ILogger logger;
        /// <summary>
        /// Null until a download returns a document, and set back to null whenever a refresh gets a
        /// 404.
        /// </summary>
        private XDocument manifest;

        public WebManifestContext(HttpClient client, IMivatraWebConfiguration configuration, ILogger logger)
        {
            this.client = client ?? throw new ArgumentNullException(nameof(client));
            this.configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
            // Re-tags the logger with this type's readable name as its SourceContext.
            this.logger = logger?.ForContextEx<WebManifestContext>() ?? throw new ArgumentNullException(nameof(logger));
        }

        private async Task<XDocument> DownloadManifestAsync(CancellationToken cancellationToken = default)
        {
            var manifestUri = configuration.GetManifestUri();

            // Every event written inside this block, including events from code called here,
            // carries the Uri property. Disposing the handle removes it.
            using (LogContext.PushProperty("Uri", manifestUri))
            {
                logger.Information("Retrieving manifest data - Uri: {Uri}", manifestUri);

                var stopwatch = Stopwatch.StartNew();
                try
                {
                    // ResponseHeadersRead lets the call finish once headers arrive, so the body is
                    // read as a stream by XDocument.Load instead of being buffered first.
                    using (var response = await client.GetAsync(manifestUri, HttpCompletionOption.ResponseHeadersRead, cancellationToken))
                    {
                        logger.Information("Response received - Status: {StatusCode} - {Status}, Duration: {Duration}, Uri: {Uri}", (int)response.StatusCode, response.StatusCode, stopwatch.Elapsed, manifestUri);

                        // A missing manifest counts as "no manifest" rather than an error.
                        if (response.StatusCode == HttpStatusCode.NotFound)
                        {
                            return null;
                        }

                        // Any other non-success status throws HttpRequestException here, before
                        // the body is read.
                        response.EnsureSuccessStatusCode();

                        logger.Information("Reading data from stream - Uri: {Uri}", manifestUri);

                        XDocument document;
                        using (var responseStream = await response.Content.ReadAsStreamAsync())
                        {
                            // Malformed XML makes Load throw XmlException, which propagates to the
                            // caller.
                            document = XDocument.Load(responseStream);
                        }

                        stopwatch.Stop();
                        logger.Information("Manifest data retrieved - Duration: {Duration}", stopwatch.Elapsed);

                        return document;
                    }
                }
                finally
                {
                    // Stops the timer on every exit path, including the 404 return and exceptions.
                    // A second Stop after the one above has no effect.
                    stopwatch.Stop();
                }
            }
        }

        public async Task<XDocument> GetManifestAsync(bool refresh = false, CancellationToken cancellationToken = default)
        {
            if (manifest == null || refresh)
            {
                // For example, the first call downloads and later calls return the same instance.
                // Passing refresh: true downloads again and replaces the stored document, even
                // when the new result is null.
                manifest = await DownloadManifestAsync(cancellationToken);
            }

            return manifest;
        }
    }
}
