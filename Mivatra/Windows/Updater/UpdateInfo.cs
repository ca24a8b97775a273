using System;

namespace Mivatra.Windows.Updater
{
    public class UpdateInfo : IUpdateInfo
    {
        public UpdateInfo(Version version, string updateUrl)
        {
            Version = version;
            UpdateUrl = updateUrl;
        }

        public Version Version { get; }

        public string UpdateUrl { get; }
    }
}
