using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Mivatra.Revit.DB;

namespace VelraLia
{
    /// <summary>
    /// Runs the window's requests on the selected fans in the active document: checking which
    /// types are in the model, loading types from their family files, and counting placed
    /// instances. The window waits for the response on a pool thread, never on Revit's.
    /// </summary>
    public class EventHandlerWithWpfArg : RevitEventWrapper<FanItems>
    {
        private readonly ManualResetEventSlim revitResponse = new ManualResetEventSlim(false);

        public List<FanData> selectedfans;

        public RevitRequest RevitRequest { get; } = new RevitRequest();

        public override void Execute(UIApplication app, FanItems ui)
        {
            try
            {
                var document = app.ActiveUIDocument.Document;
                switch (RevitRequest.Take())
                {
                    case RevitRequestId.Check_FamilySymbols:
                        selectedfans.ForEach(x => SetStatus(x, FindSymbol(document, x)));
                        break;
                    case RevitRequestId.Load_FamilySymbol:
                        selectedfans.Where(x => x.ItemStatus > 0).ToList().ForEach(x => LoadFamilySymbol(document, x));
                        break;
                    case RevitRequestId.CountEquipments:
                        selectedfans.ForEach(x => x.Placed = FindSymbol(document, x) is FamilySymbol symbol ? document.FilterInstances(symbol).Count().ToString() : null);
                        break;
                }
            }
            finally
            {
                revitResponse.Set();
            }
        }

        public void ResetRevitResponse()
        {
            revitResponse.Reset();
        }

        public void WaitForRevitResponse()
        {
            revitResponse.Wait();
        }

        private static FamilySymbol FindSymbol(Document document, FanData fan)
        {
            return document.Filter<Family>()
                .FirstOrDefault(x => x.Name.Equals(fan.DrawingFileNameCode, StringComparison.InvariantCultureIgnoreCase))
                ?.GetFamilySymbols().FirstOrDefault(x => x.Name.Equals(fan.TypeName, StringComparison.InvariantCultureIgnoreCase));
        }

        private static void LoadFamilySymbol(Document document, FanData fan)
        {
            using (var transaction = new Transaction(document))
            {
                transaction.Start($"Load Type \"{fan.TypeName}\"");
                document.LoadFamilySymbol(fan.FamilyFile, fan.TypeName, out _);
                transaction.Commit();
            }
            SetStatus(fan, FindSymbol(document, fan));
        }

        /// <summary>
        /// A fan whose type is in the model is offered a reload; one that is not can be loaded
        /// when its family file exists.
        /// </summary>
        private static void SetStatus(FanData fan, FamilySymbol symbol)
        {
            fan.ItemStatus = symbol != null ? 2 : fan.CanLoad ? 1 : 0;
            fan.ItemLabel = symbol != null ? "Reload" : "Load";
        }
    }
}
