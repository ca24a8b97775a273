/*
 * Pairs an update's Version with a URL held as a string.
 */
using System;

namespace Mivatra.Windows.Updater
{
    public interface IUpdateInfo
    {
        Version Version { get; }

        string UpdateUrl { get; }
    }
}
