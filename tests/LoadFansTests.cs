/*
 * Drives the add-in's Load Fans services against the test Revit objects. Each test object gets its
 * own temp folder holding a schedule and drawings, its own container scope, and a UIApplication
 * over an empty document. Jobs come from the scope's factories and are queued with
 * ProcessWorkItemAsync. TestRevit.Idle then runs the pending items until the returned task ends,
 * so a job's failure or cancellation is thrown back into the test. Results are checked by reading
 * the document's elements or by recording calls on small fakes.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using Autodesk.Revit.DB;
using Autofac;
using Mivatra.Revit.Parameters;
using Mivatra.Revit.Services;
using Mivatra.Revit.UI.Windows;
using Xunit;

namespace Tests
{
    /// <summary>The Load Fans window's jobs, below the window: its work items on Revit's idle passes, and its rows.</summary>
    public class LoadFansTests
    {
        /// <summary>
        /// xUnit builds a new instance for each Fact, so these fields, and the folder, scope and
        /// document, are fresh in every test.
        /// </summary>
        readonly string folder = TestFiles.NewFolder();
        readonly ILifetimeScope scope = TestFiles.NewApp().BeginLifetimeScope();
        readonly Autodesk.Revit.UI.UIApplication application = TestRevit.NewUIApplication();
        Document Document => application.ActiveUIDocument.Document;
        IRevitIdleWorker Worker => scope.Resolve<IRevitIdleWorker>();

        /// <summary>
        /// Example: fan 0 with "Axial\AX500" takes the schedule's first fan and the file
        /// folder\Resources\Drawings\Axial\AX500.rfa. It loads that file's "Type A" and only
        /// returns once the idle passes have finished the item.
        /// </summary>
        void LoadType(int fan, string drawing, string typeName, CancellationToken cancellationToken = default) =>
            Worker.Idle(application, Worker.ProcessWorkItemAsync(scope.Resolve<ILoadTypeIdleWorkItemFactory>().CreateWorkItem(scope.ReadSchedule(folder).Fans[fan], TestFiles.FamilyFile(folder, drawing), typeName), cancellationToken));

        FamilySymbol[] Types() => new FilteredElementCollector(Document).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>().ToArray();

        [Fact]
        public void LoadTypeLoadsRenamesAndFillsTheTypeAndMovesPlacedInstancesToANewerLoad()
        {
            // Fan 0 is designation F-1, so the loaded "Type A" is expected to come out renamed
            // F-1.
            LoadType(0, Path.Combine("Axial", "AX500"), "Type A");

            var type = Types().Single();
            Assert.Equal(("AX500", "F-1"), (type.FamilyName, type.Name));
            string Text(BuiltInParameter id) => type.Parameters.OfType<Parameter>().Single(x => (x.Definition as InternalDefinition)?.BuiltInParameter == id).AsString();
            Parameter Shared(Guid id) => type.Parameters.OfType<Parameter>().Single(x => x.IsShared && x.GUID == id);
            Assert.Equal(("Mivatra", "Axial fan"), (Text(BuiltInParameter.ALL_MODEL_MANUFACTURER), Text(BuiltInParameter.ALL_MODEL_DESCRIPTION)));
            Assert.Equal("Car park", Shared(ParameterIds.Location).AsString());
            // These are the schedule's values in internal units. HubDiameter 304.8 / 304.8 mm per
            // foot = 1.0. NominalDiameter 500 mm = 500 / 304.8 ft. Flow 1500 is divided by
            // 28.316847, the litres in a cubic foot.
            Assert.Equal(1.0, Shared(ParameterIds.HubDiameter).AsDouble(), 6);
            Assert.Equal(500 / 304.8, Shared(ParameterIds.NominalDiameter).AsDouble(), 6);
            Assert.Equal(1500 / 28.316847, Shared(ParameterIds.AirFlowDesign).AsDouble(), 6);
            Assert.Equal(2, Shared(ParameterIds.FanQuantity).AsInteger());
            // The Location shared parameter must be bound as a type parameter to the fan type's
            // own category.
            Assert.True(((TypeBinding)Document.ParameterBindings[Shared(ParameterIds.Location).Definition]).Categories.Contains(type.Category));

            FamilyInstance placed = null;
            Document.Change(() => placed = new FamilyInstance(type));
            // A second load of the same fan while an instance is placed.
            LoadType(0, Path.Combine("Axial", "AX500"), "Type A");

            var newer = Types().Single();
            // The load replaces the type with a new element of the same name, and the placed
            // instance is moved onto it.
            Assert.NotEqual(type.Id, newer.Id);
            Assert.Equal("F-1", newer.Name);
            Assert.Same(newer, placed.Symbol);
        }

        [Fact]
        public void MissingFamilyFileFailsTheLoadAndChangesNothing()
        {
            // NewFolder writes no Centrifugal\CX300.rfa, so fan 1's load fails. The failure
            // reaches the test wrapped, with the load's own exception inside.
            var failed = Assert.Throws<RevitIdleWorkItemFailedException>(() => LoadType(1, Path.Combine("Centrifugal", "CX300"), "Type B"));

            Assert.IsType<LoadTypeFailedException>(failed.InnerException);
            // Nothing of a failed load stays in the document, not even a family.
            Assert.Empty(new FilteredElementCollector(Document).ToElements());
        }

        [Fact]
        public void LoadCancelledBeforeTheIdlePassChangesNothing()
        {
            using (var cancellation = new CancellationTokenSource())
            {
                // The token is already cancelled when the item is queued, so the task ends
                // cancelled and Idle rethrows that.
                cancellation.Cancel();
                Assert.ThrowsAny<OperationCanceledException>(() => LoadType(0, Path.Combine("Axial", "AX500"), "Type A", cancellation.Token));
            }

            Assert.Empty(new FilteredElementCollector(Document).ToElements());
        }

        [Fact]
        public void RefreshSetsLoadStatesAndPlacedCountsOfTheRowsTypes()
        {
            LoadType(0, Path.Combine("Axial", "AX500"), "Type A");
            Document.Change(() => { new FamilyInstance(Types().Single()); new FamilyInstance(Types().Single()); });
            // The rows' own statuses report through Dispatcher.Invoke(Action), which Mono's
            // WindowsBase lacks, so recorders take the rows' type and family names.
            var fans = scope.Resolve<IFanScheduleViewModelFactory>().CreateViewModel(scope.ReadSchedule(folder), new Context()).Fans;
            // Only the first two rows are used. Row 1 (F-2, drawing CX300) is never loaded.
            var statuses = fans.Take(2).Select(x => new Status(x.Status.TypeName, x.Status.FamilyName)).ToList();
            // A stale count is preset so the test can see the update clear it.
            statuses[1].SetPlacedInstanceCount(3);

            Worker.Idle(application, Worker.ProcessWorkItemAsync(scope.Resolve<IUpdateTypeStatusesIdleWorkItemFactory>().CreateWorkItem(statuses), CancellationToken.None));

            // Row 0 is loaded with its two placed instances. For row 1 the update reports not
            // loaded and clears the preset 3 to null.
            Assert.Equal((true, (int?)2), (statuses[0].IsLoaded, statuses[0].Count));
            Assert.Equal((false, (int?)null), (statuses[1].IsLoaded, statuses[1].Count));
        }

        [Fact]
        public void RowsReadTheDrawingTextAndFindTheFamilyFile()
        {
            // The rows look for family files through this registry entry; without it
            // FamilyFileExists could not be true.
            TestFiles.InstallSelectionProgram(folder);
            var fans = scope.Resolve<IFanScheduleViewModelFactory>().CreateViewModel(scope.ReadSchedule(folder), new Context()).Fans;

            // "Axial\AX500:Type A" splits at the last separator and the colon. The status takes
            // the designation F-1 as the type name.
            Assert.Equal(("Axial", "AX500", "Type A", "F-1", true), (fans[0].Drawing.Path, fans[0].Drawing.FamilyName, fans[0].Drawing.TypeName, fans[0].Status.TypeName, fans[0].FamilyFileExists));
            Assert.False(fans[1].FamilyFileExists);
            // Item3 has no designation, so the status falls back to the drawing's type name. Its
            // drawing has no folder, so the path is empty.
            Assert.Equal(("", "AX500", "Type C", "Type C"), (fans[2].Drawing.Path, fans[2].Drawing.FamilyName, fans[2].Drawing.TypeName, fans[2].Status.TypeName));
            // Item4's drawing "AX500" has no ":type" part, so the row gets neither drawing nor
            // status.
            Assert.Equal((null, null), (fans[3].Drawing, fans[3].Status));
        }

        [Fact]
        public void CancelDuringTheScheduleLoadKeepsTheWindowOpenForOpenAndReload()
        {
            var window = new RecordingWindow();
            scope.Resolve<IMivatraScheduleWindowContext>().FileName = Path.Combine(folder, "Schedule.fanx");
            var viewModel = scope.Resolve<ILoadFansWindowViewModelFactory>().CreateViewModel(window);

            viewModel.OnContentRendered();
            // Cancel is only pressed once the schedule load has queued its work item, so it lands
            // while loading. The test fails if that takes over 5 seconds.
            Assert.True(SpinWait.SpinUntil(() => Worker.IsWorkItemPending, 5000));
            viewModel.CancelCommand.Execute(null);

            Assert.True(SpinWait.SpinUntil(() => viewModel.State != LoadFansWindowState.Loading, 5000));
            // After the cancel the window is not closed, and both open and reload are still
            // available.
            Assert.Equal((LoadFansWindowState.LoadingCanceled, 0, true, true), (viewModel.State, window.Closes, viewModel.OpenFileCommand.CanExecute(null), viewModel.ReloadCommand.CanExecute(null)));
        }

        /// <summary>The window as its view model sees it; it counts the view model's calls to close it.</summary>
        class RecordingWindow : ILoadFansWindow
        {
            /// <summary>
            /// Both Close overloads count, so any close from the view model shows up.
            /// </summary>
            public int Closes { get; private set; }
            public void Close() => Closes++;
            public void Close(bool? dialogResult) => Closes++;
            public nint GetHandle() => 0;
            public void Show() { }
            public bool? ShowDialog() => null;
            public bool? ShowDialog(nint ownerWindowHandle) => null;
            public bool ShowInTaskbar { get; set; }
            public System.Windows.WindowStartupLocation WindowStartupLocation { get; set; }
            public void Dispose() { }
        }

        /// <summary>
        /// Records what the update work item sets. Clear and both Invalidate calls all reset to
        /// null.
        /// </summary>
        class Status : ITypeStatusUpdater
        {
            public Status(string typeName, string familyName) => (TypeName, FamilyName) = (typeName, familyName);
            public string TypeName { get; }
            public string FamilyName { get; }
            public bool? IsLoaded { get; private set; }
            public int? Count { get; private set; }
            public void SetIsLoaded(bool isLoaded) => IsLoaded = isLoaded;
            public void SetPlacedInstanceCount(int count) => Count = count;
            public void ClearPlacedInstanceCount() => Count = null;
            public void InvalidateIsLoaded() => IsLoaded = null;
            public void InvalidatePlacedInstanceCount() => Count = null;
        }

        /// <summary>What the Load Fans window's view model gives its rows.</summary>
        class Context : IFanScheduleViewModelContext
        {
            /// <summary>
            /// Loading is always allowed, load failures are dropped, and PropertyChanged is never
            /// raised.
            /// </summary>
            public bool CanLoadFanType => true;
            public void OnLoadTypeFailed(string typeName, string designation, Exception ex) { }
            public event PropertyChangedEventHandler PropertyChanged { add { } remove { } }
        }
    }
}
