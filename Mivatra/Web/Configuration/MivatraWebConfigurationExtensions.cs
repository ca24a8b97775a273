/*
 * Turns configured URL strings into Uri objects. The base URL must be absolute, while the feedback
 * and manifest URLs are parsed as either absolute or relative and then passed, together with
 * GetBaseUri as a method group, to ResolveFrom.
 */
using System;

namespace Mivatra.Web.Configuration
{
    public static class MivatraWebConfigurationExtensions
    {
        /// <summary>
        /// BaseUrl must be a non-blank absolute URI. A blank value and a parse failure both throw
        /// MivatraWebConfigurationException, and a parse failure keeps the original error as the
        /// inner exception.
        /// </summary>
        public static Uri GetBaseUri(this IMivatraWebConfiguration configuration)
        {
            if (configuration == null)
                throw new ArgumentNullException(nameof(configuration));

            if (configuration.BaseUrl.IsNullOrWhiteSpace())
                throw new MivatraWebConfigurationException("BaseUrl not configured");

            try
            {
                // UriKind.Absolute makes a relative string such as "revit/" fail to parse, and
                // that failure is wrapped by the catch below.
                return new Uri(configuration.BaseUrl, UriKind.Absolute);
            }
            catch(Exception ex)
            {
                throw new MivatraWebConfigurationException("The configured BaseUrl is invalid", ex);
            }
        }

        public static Uri GetFeedbackUri(this IMivatraWebConfiguration configuration)
        {
            if (configuration == null)
                throw new ArgumentNullException(nameof(configuration));

            // Unlike GetBaseUri, a null or malformed FeedbackUrl is not wrapped: the Uri
            // constructor's own exception reaches the caller.
            return new Uri(configuration.FeedbackUrl, UriKind.RelativeOrAbsolute)
                .ResolveFrom(configuration.GetBaseUri);
        }

        public static Uri GetManifestUri(this IMivatraWebConfiguration configuration)
        {
            if (configuration == null)
                throw new ArgumentNullException(nameof(configuration));

            // Same handling as the feedback URI; errors from parsing ManifestUrl are not wrapped
            // either.
            return new Uri(configuration.ManifestUrl, UriKind.RelativeOrAbsolute)
                .ResolveFrom(configuration.GetBaseUri);
        }
    }
}
