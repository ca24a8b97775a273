/*
 * Names states for asynchronous work; Default, declared first, equals zero.
 */
namespace Mivatra.Windows.Threading
{
    public enum AsyncStatus
    {
        Default,
        Initial,
        Busy,
        Cancelled,
        Error
    }
}
