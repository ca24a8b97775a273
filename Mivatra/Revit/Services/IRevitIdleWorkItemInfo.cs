/*
 * A disposable record for a work item: its outcome, any exception, and a handle to wait on.
 */
using System;
using System.Threading;

namespace Mivatra.Revit.Services
{
    internal interface IRevitIdleWorkItemInfo : IDisposable
    {
        Exception Exception { get; }
        RevitIdleWorkItemResult Result { get; }
        WaitHandle WaitHandle { get; }
    }
}
