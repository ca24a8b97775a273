using System;

namespace Mivatra.Windows
{
    public interface IAboutInfo
    {
        string CompanyName { get; }
        string CopyrightText { get; }
        string Description { get; }
        string ProductName { get; }
        /// <summary>
        /// Kept as a Version. The about view model exposes it as text.
        /// </summary>
        Version Version { get; }
    }
}
