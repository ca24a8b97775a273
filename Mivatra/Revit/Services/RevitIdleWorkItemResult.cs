/*
 * The outcome of a work item. Completed is zero and so is the default value.
 */
namespace Mivatra.Revit.Services
{
    internal enum RevitIdleWorkItemResult
    {
        Completed,
        Canceled,
        Failed,
    }
}
