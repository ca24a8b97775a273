// Stand-in for Revit's UI API (RevitAPIUI.dll, see Document.cs): the ribbon, the Idling event,
// external events and task dialogs. The host example (stubs/RevitHost) plays Revit's part: it
// creates the applications, raises Idling and runs raised external events.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public enum Result { Failed = -1, Succeeded = 0, Cancelled = 1 }

    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
        Result OnShutdown(UIControlledApplication application);
    }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public interface IExternalCommandAvailability
    {
        bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories);
    }

    public class ExternalCommandData
    {
        public ExternalCommandData(UIApplication application) => Application = application;
        public UIApplication Application { get; }
    }

    public class UIDocument
    {
        public UIDocument(Document document) => Document = document;
        public Document Document { get; }
    }

    public class UIApplication
    {
        public UIApplication(Application application, UIDocument activeUIDocument)
        {
            Application = application;
            ActiveUIDocument = activeUIDocument;
        }

        public Application Application { get; }
        public UIDocument ActiveUIDocument { get; }
    }

    public class UIControlledApplication
    {
        readonly List<RibbonPanel> panels = new List<RibbonPanel>();

        public UIControlledApplication(ControlledApplication controlledApplication, IntPtr mainWindowHandle)
        {
            ControlledApplication = controlledApplication;
            MainWindowHandle = mainWindowHandle;
        }

        public ControlledApplication ControlledApplication { get; }
        public IntPtr MainWindowHandle { get; }

        public event EventHandler<Events.IdlingEventArgs> Idling;

        /// <summary>
        /// Panels with the same name are both kept here, whereas Revit throws an ArgumentException
        /// when a panel of that name already exists.
        /// </summary>
        public RibbonPanel CreateRibbonPanel(string panelName)
        {
            var panel = new RibbonPanel(panelName);
            panels.Add(panel);
            return panel;
        }

        public List<RibbonPanel> GetRibbonPanels() => panels.ToList();

        /// <summary>
        /// One idle pass of the host: raises Idling with the application as sender, then runs the
        /// external events raised so far. Returns whether a handler asked to be raised again
        /// without delay.
        /// </summary>
        public bool RaiseIdling(UIApplication application)
        {
            var args = new Events.IdlingEventArgs();
            Idling?.Invoke(application, args);
            ExternalEvent.ExecutePending(application);
            return args.RaiseWithoutDelay;
        }
    }

    public enum ContextualHelpType { None, ContextId, Url, ChmFile }

    public class ContextualHelp
    {
        public ContextualHelp(ContextualHelpType helpType, string helpPath)
        {
            HelpType = helpType;
            HelpPath = helpPath;
        }

        public ContextualHelpType HelpType { get; }
        public string HelpPath { get; }
    }

    public class RibbonPanel
    {
        readonly List<RibbonItem> items = new List<RibbonItem>();

        internal RibbonPanel(string name) => Name = Title = name;

        public string Name { get; }
        public string Title { get; set; }

        public RibbonItem AddItem(RibbonItemData itemData)
        {
            // Only PushButtonData is accepted here, and any other item data fails this cast with
            // an InvalidCastException, whereas Revit also adds pulldown, split and other buttons.
            var data = (PushButtonData)itemData;
            var button = new PushButton(data.Name, data.Text, data.AssemblyName, data.ClassName);
            items.Add(button);
            return button;
        }

        public IList<RibbonItem> GetItems() => items.ToList();
    }

    public abstract class RibbonItemData
    {
        protected RibbonItemData(string name) => Name = name;
        public string Name { get; }
        public string Text { get; set; }
        public void SetContextualHelp(ContextualHelp contextualHelp) => ContextualHelp = contextualHelp;
        internal ContextualHelp ContextualHelp { get; private set; }
    }

    public class PushButtonData : RibbonItemData
    {
        public PushButtonData(string name, string text, string assemblyName, string className) : base(name)
        {
            Text = text;
            AssemblyName = assemblyName;
            ClassName = className;
        }

        public string AssemblyName { get; }
        public string ClassName { get; }
    }

    public abstract class RibbonItem
    {
        protected RibbonItem(string name, string itemText)
        {
            Name = name;
            ItemText = itemText;
        }

        public string Name { get; }
        public string ItemText { get; set; }
        public string ToolTip { get; set; }
    }

    public abstract class RibbonButton : RibbonItem
    {
        // Kept as object so that the class loads where WPF is missing (Mono).
        object image, largeImage;

        protected RibbonButton(string name, string itemText) : base(name, itemText) { }

        public ImageSource Image { get => (ImageSource)image; set => image = value; }
        public ImageSource LargeImage { get => (ImageSource)largeImage; set => largeImage = value; }
    }

    public class PushButton : RibbonButton
    {
        internal PushButton(string name, string itemText, string assemblyName, string className) : base(name, itemText)
        {
            AssemblyName = assemblyName;
            ClassName = className;
        }

        public string AssemblyName { get; }
        public string ClassName { get; }
        /// <summary>
        /// Only stored here, whereas Revit creates an instance of the named
        /// IExternalCommandAvailability class and uses it to decide when the button is enabled.
        /// </summary>
        public string AvailabilityClassName { get; set; }
    }

    public interface IExternalEventHandler
    {
        void Execute(UIApplication app);
        string GetName();
    }

    public enum ExternalEventRequest { Accepted, Pending, Denied, TimedOut }

    /// <summary>A raised event's handler runs on the host's next idle pass (UIControlledApplication.RaiseIdling).</summary>
    public class ExternalEvent : IDisposable
    {
        static readonly List<ExternalEvent> raised = new List<ExternalEvent>();
        readonly IExternalEventHandler handler;
        bool disposed;

        ExternalEvent(IExternalEventHandler handler) => this.handler = handler;

        public static ExternalEvent Create(IExternalEventHandler handler) => new ExternalEvent(handler ?? throw new ArgumentNullException(nameof(handler)));

        public ExternalEventRequest Raise()
        {
            lock (raised)
            {
                if (disposed) return ExternalEventRequest.Denied;
                if (raised.Contains(this)) return ExternalEventRequest.Pending;
                raised.Add(this);
                return ExternalEventRequest.Accepted;
            }
        }

        /// <summary>Runs, on the calling (host) thread, the handlers of the events raised so far.</summary>
        public static void ExecutePending(UIApplication application)
        {
            List<ExternalEvent> pending;
            lock (raised)
            {
                pending = raised.ToList();
                raised.Clear();
            }
            foreach (var e in pending) e.handler.Execute(application);
        }

        public void Dispose()
        {
            lock (raised)
            {
                disposed = true;
                raised.Remove(this);
            }
        }
    }

    public enum TaskDialogResult { None = 0, Ok = 1, Cancel = 2, Retry = 4, Yes = 6, No = 7, Close = 8 }

    /// <summary>Revit's message box; here the message is written to the console, as the host has no windows.</summary>
    public class TaskDialog
    {
        public static TaskDialogResult Show(string title, string mainInstruction)
        {
            Console.WriteLine($"[TaskDialog] {title}: {mainInstruction}");
            // Always gives Close because no dialog is shown, whereas Revit returns the result of
            // the button the user chose.
            return TaskDialogResult.Close;
        }
    }
}

namespace Autodesk.Revit.UI.Events
{
    public class IdlingEventArgs : EventArgs
    {
        internal bool RaiseWithoutDelay { get; private set; }
        public void SetRaiseWithoutDelay() => RaiseWithoutDelay = true;
    }
}
