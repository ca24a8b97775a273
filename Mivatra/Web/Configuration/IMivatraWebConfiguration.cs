/*
 * Web endpoints: the base, feedback and manifest URLs.
 */
namespace Mivatra.Web.Configuration
{
    public interface IMivatraWebConfiguration
    {
        string BaseUrl { get; }
        string FeedbackUrl { get; }
        string ManifestUrl { get; }
    }
}
