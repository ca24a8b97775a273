using System;
using System.Collections.Generic;

namespace Mivatra.Revit.Extensions
{
    internal static class AppDomainExtensions
    {
        /// <remarks>
        /// It would appear that the AssemblyResolve event is called sequentially.
        /// The InvocationList returned by AppDomain.AssemblyResolve (or the RemotingServices.AssemblyResolve when it is converted to
        /// a ResolveEventHandler) contains list of delegates attached to the AssemblyResolve event of the AppDomain.
        /// The registered method(s) are called one at a time until one of them loads the assembly (hopefully).
        /// </remarks>
        public static void InsertAssemblyResolveEventHandler(this AppDomain appDomain, ResolveEventHandler handler)
        {
            var type = appDomain.GetType();
            // The private backing field name depends on the runtime, so two names are tried.
            var field = type.GetField("AssemblyResolve", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            if (field == null)
                field = type.GetField("_AssemblyResolve", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            var eventDelegate = field != null ? field.GetValue(appDomain) as ResolveEventHandler : null;
            // With no existing subscribers or no field found, a normal subscription is used.
            if (eventDelegate == null)
            {
                appDomain.AssemblyResolve += handler;
                return;
            }

            var invokeList = eventDelegate.GetInvocationList();
            ResolveEventHandler newDelegate = handler;
            var combinedDelegatedList = new List<Delegate>(invokeList);
            combinedDelegatedList.Insert(0, newDelegate);
            var combinedDelegate = Delegate.Combine(combinedDelegatedList.ToArray());
            // Writing the field directly replaces the list; subscribers added between the read and
            // this write are lost.
            field.SetValue(appDomain, combinedDelegate);
        }
    }
}
