/*
 * The four parts of a dialog message: summary, message, additional info and exception.
 */
using System;

namespace Mivatra.Windows.Services.Dialogs
{
    public interface IMessageDisplayInfo
    {
        string AdditionalInfo { get; }
        Exception Exception { get; }
        string Message { get; }
        string Summary { get; }
    }
}
