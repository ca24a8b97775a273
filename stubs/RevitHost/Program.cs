// The short example that does Revit's part for the add-ins (Revit itself is not rebuilt): it reads
// the .addin manifests named on its command line, loads each assembly, creates each
// IExternalApplication, calls OnStartup, prints the ribbon it built, optionally presses a button
// given by its text (--press "Load Fans"): the command named by the button runs, then Idling and
// raised external events are pumped on this thread while a handler asks for more. Last it calls
// OnShutdown. Anything the add-ins throw is printed and makes the exit code non-zero.
//
// Usage: RevitHost.exe <manifest.addin>... [--press <button text>]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

static class Program
{
    static bool failed;

    static int Main(string[] args)
    {
        var press = args.SkipWhile(x => x != "--press").Skip(1).FirstOrDefault();
        var application = new Application();
        var uiApplication = new UIApplication(application, new UIDocument(new Document(application)));
        var controlledApplication = new UIControlledApplication(new ControlledApplication(), IntPtr.Zero);
        var addIns = new List<IExternalApplication>();

        foreach (var manifest in args.TakeWhile(x => x != "--press"))
        {
            foreach (var addIn in XDocument.Load(manifest).Root.Elements("AddIn").Where(x => (string)x.Attribute("Type") == "Application"))
            {
                Run($"{addIn.Element("Name")?.Value}: OnStartup", () =>
                {
                    var assembly = Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(manifest)), (string)addIn.Element("Assembly")));
                    var externalApplication = (IExternalApplication)Activator.CreateInstance(assembly.GetType((string)addIn.Element("FullClassName"), true));
                    addIns.Add(externalApplication);
                    return externalApplication.OnStartup(controlledApplication);
                });
            }
        }

        foreach (var panel in controlledApplication.GetRibbonPanels())
        {
            Console.WriteLine($"Ribbon panel \"{panel.Title}\"");
            foreach (var button in panel.GetItems().OfType<PushButton>())
                Console.WriteLine($"  button \"{button.ItemText}\": {button.ClassName} ({Path.GetFileName(button.AssemblyName)}) - {button.ToolTip}");
        }

        if (press != null)
        {
            Run($"Pressed \"{press}\"", () =>
            {
                var button = controlledApplication.GetRibbonPanels().SelectMany(x => x.GetItems()).OfType<PushButton>().FirstOrDefault(x => x.ItemText == press)
                    ?? throw new ArgumentException($"No button \"{press}\" on the ribbon");
                var command = (IExternalCommand)Activator.CreateInstance(Assembly.LoadFrom(button.AssemblyName).GetType(button.ClassName, true));
                string message = null;
                var result = command.Execute(new ExternalCommandData(uiApplication), ref message, new ElementSet());
                while (controlledApplication.RaiseIdling(uiApplication))
                    Thread.Sleep(20);
                return result;
            });
        }

        foreach (var addIn in addIns)
            Run($"{addIn.GetType().Name}: OnShutdown", () => addIn.OnShutdown(controlledApplication));
        return failed ? 1 : 0;
    }

    static void Run(string step, Func<Result> action)
    {
        try
        {
            Console.WriteLine($"{step}: {action()}");
        }
        catch (Exception exception)
        {
            var e = exception is TargetInvocationException ? exception.InnerException : exception;
            Console.WriteLine($"{step} failed - {e.GetType().FullName}: {e.Message}");
            failed = true;
        }
    }
}
