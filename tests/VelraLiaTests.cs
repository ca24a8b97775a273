/*
 * Tests the VelraLia add-in: its ribbon startup, reading a .fanx schedule into a FanProject, and
 * the requests its window sends to Revit through an external event. Each test gets a temp folder
 * that the constructor registers as the selection program's location. Request plays the window's
 * part. It sets the handler's fans and request id, then raises the event and waits on a pool
 * thread. Meanwhile this thread executes pending external events, standing in for Revit's idle
 * loop, until that wait returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using VelraLia;
using Xunit;

namespace Tests
{
    public class VelraLiaTests
    {
        readonly string folder = TestFiles.NewFolder();
        readonly UIApplication application = TestRevit.NewUIApplication();
        readonly EventHandlerWithWpfArg handler = new EventHandlerWithWpfArg();
        Document Document => application.ActiveUIDocument.Document;

        public VelraLiaTests() => TestFiles.InstallSelectionProgram(folder);

        /// <summary>
        /// The null means there is no current project to fall back on.
        /// </summary>
        FanProject Read() => ReadFanData.ReadfanxRevitFanProjectData(Path.Combine(folder, "Schedule.fanx"), null);

        /// <summary>As the window asks: raise the request, and wait on a pool thread while Revit idles.</summary>
        void Request(RevitRequestId id, List<FanData> fans)
        {
            handler.selectedfans = fans;
            // The reset comes before the request, so the wait cannot be satisfied by an earlier
            // request's response.
            handler.ResetRevitResponse();
            handler.RevitRequest.Make(id);
            // Raise and wait run off this thread because WaitForRevitResponse blocks until the
            // handler has run, and the handler only runs when this thread calls ExecutePending.
            var waiting = Task.Run(() =>
            {
                handler.Raise(null);
                handler.WaitForRevitResponse();
            });
            while (!waiting.IsCompleted)
            {
                ExternalEvent.ExecutePending(application);
                Thread.Sleep(5);
            }
        }

        [Fact]
        public void StartAddsTheButtonThatOpensFanItems()
        {
            var controlledApplication = new UIControlledApplication(new ControlledApplication(), IntPtr.Zero);

            Assert.Equal(Result.Succeeded, new RevitExternalApplication().OnStartup(controlledApplication));

            var button = controlledApplication.GetRibbonPanels().Single().GetItems().OfType<PushButton>().Single();
            Assert.Equal(("Fan Items", typeof(FanItemsCommand).FullName, typeof(FanItemsCommand).Assembly.Location), (button.ItemText, button.ClassName, button.AssemblyName));
        }

        [Fact]
        public void ReadsTheProjectAndItsFansInFileOrderAndKeepsTheCurrentOneWhenTheFileCannotBeRead()
        {
            var project = Read();

            Assert.Equal(("Harbour Tower", "Northbuild", "Airco Mechanical", "Q-1001", "B", "2026-11-02"), (project.ProjectName, project.Builder, project.Contractor, project.QuoteNumber, project.Revision, project.QuoteDate));
            Assert.Equal(("Schedule.fanx", Path.GetFileName(folder), folder), (project.FileName, project.FolderName, project.FolderPath));
            // FanItemNo is the fan's 1-based place in the file.
            Assert.Equal(new[] { "1", "2", "3", "4" }, project.FanItemList.Select(x => x.FanItemNo));
            Assert.Equal(new[] { "AX500-2", "CX300", "AX500-3", null }, project.FanItemList.Select(x => x.Code));
            // Status 1 is given to items 1 and 3, whose family files exist. Item 2's CX300 file is
            // absent, and item 4's drawing names no type, so both get 0.
            Assert.Equal(new[] { 1, 0, 1, 0 }, project.FanItemList.Select(x => x.ItemStatus));

            // For a file that cannot be read, the passed-in project is returned as is.
            Assert.Same(project, ReadFanData.ReadfanxRevitFanProjectData(Path.Combine(folder, "Missing.fanx"), project));
        }

        [Fact]
        public void CheckSetsTheStatusOfFansInTheModelLoadableOrWithoutFamilyFile()
        {
            var fans = Read().FanItemList;
            // Only fan 0's type is put in the model before the check.
            Document.Change(() => Document.LoadFamilySymbol(fans[0].FamilyFile, "Type A", out _));

            Request(RevitRequestId.Check_FamilySymbols, fans);

            // Status 2 marks a type already in the model and labels it Reload. Statuses 1 and 0
            // keep the Load label.
            Assert.Equal(new[] { (2, "Reload"), (0, "Load"), (1, "Load"), (0, "Load") }, fans.Select(x => (x.ItemStatus, x.ItemLabel)));
        }

        [Fact]
        public void LoadPutsTheTypeInTheModelAndCountGivesItsPlacedInstances()
        {
            var fans = Read().FanItemList;

            Request(RevitRequestId.Load_FamilySymbol, fans.Take(1).ToList());

            var type = new FilteredElementCollector(Document).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>().Single();
            // After loading, the fan's status moves straight to 2 with the Reload label, with no
            // check request.
            Assert.Equal(("AX500", "Type A", 2, "Reload"), (type.FamilyName, type.Name, fans[0].ItemStatus, fans[0].ItemLabel));

            Document.Change(() => { new FamilyInstance(type); new FamilyInstance(type); });
            Request(RevitRequestId.CountEquipments, fans);

            // Placed is a string count, here "2" for the two instances placed above. The other
            // fans have no type in the model and stay null.
            Assert.Equal(new[] { "2", null, null, null }, fans.Select(x => x.Placed));
        }
    }
}
