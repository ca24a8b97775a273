namespace Mivatra.Windows
{
    public enum UpdateWindowState
    {
        /// <summary>
        /// Zero, and so the value of an unset state.
        /// </summary>
        Default = 0,
        /// <summary>
        /// Checking for new update. 
        /// </summary>
        Checking = 1,
        /// <summary>
        /// Check completed. 
        /// </summary>
        CheckCompleted = 2,
        /// <summary>
        /// Check canceled. 
        /// </summary>
        CheckCanceled = 3,
        /// <summary>
        /// Check failed.
        /// </summary>
        CheckFailed = 4,
    }
}
