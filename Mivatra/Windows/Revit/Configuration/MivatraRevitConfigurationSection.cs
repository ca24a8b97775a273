/*
 * Reads web URLs from an application configuration section and exposes them through
 * IMivatraWebConfiguration. Each attribute is optional and has a default. The default base URL is
 * absolute, while the default feedback and manifest values are relative paths.
 */
using System.Configuration;

using Mivatra.Web.Configuration;

namespace Mivatra.Windows.Revit.Configuration
{
    public class MivatraRevitConfigurationSection : ConfigurationSection, IMivatraWebConfiguration
    {
        private const string BaseUrlPropertyName = "BaseUrl";
        private const string FeedbackUrlPropertyName = "FeedbackUrl";
        private const string ManifestUrlPropertyName = "ManifestUrl";

        [ConfigurationProperty(BaseUrlPropertyName, IsRequired = false, DefaultValue = "https://www.vendor.example/revit/")]
        public string BaseUrl
        {
            // The indexer returns the configured attribute or, when the attribute is absent, the
            // DefaultValue from the ConfigurationProperty attribute.
            get => (string)this[BaseUrlPropertyName];
            set => this[BaseUrlPropertyName] = value;
        }

        [ConfigurationProperty(FeedbackUrlPropertyName, IsRequired = false, DefaultValue = "feedback/")]
        public string FeedbackUrl
        {
            get => (string)this[FeedbackUrlPropertyName];
            set => this[FeedbackUrlPropertyName] = value;
        }

        [ConfigurationProperty(ManifestUrlPropertyName, IsRequired = false, DefaultValue = "RevitAddIn.manifest")]
        public string ManifestUrl
        {
            get => (string)this[ManifestUrlPropertyName];
            set => this[ManifestUrlPropertyName] = value;
        }
    }
}
