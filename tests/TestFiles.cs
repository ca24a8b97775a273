using System;
using System.IO;
using System.Xml.Linq;
using Autofac;
using Microsoft.Win32;
using Mivatra.Data;
using Mivatra.Revit.UI;

namespace Tests
{
    /// <summary>
    /// The add-in as Revit starts it, and the files the jobs read: a schedule of two fans and a
    /// drawings folder holding the family file of the first.
    /// </summary>
    static class TestFiles
    {
        public const string ScheduleXml = @"<Project Version=""301"">
  <ProjectName>Harbour Tower</ProjectName><Builder>Northbuild</Builder><Contractor>Airco Mechanical</Contractor>
  <QuoteNumber>Q-1001</QuoteNumber><QuoteDate>2026-11-02</QuoteDate><Revision>B</Revision>
  <Fans>
    <Item1><Designation>F-1</Designation><Location>Car park</Location><Code>AX500-2</Code><Manufacturer>Mivatra</Manufacturer>
      <Description>Axial fan</Description><RequiredVolume>1500</RequiredVolume><NominalDiameter>500</NominalDiameter><HubDiameter>304.8</HubDiameter><Quantity>2</Quantity>
      <Drawing>Axial\AX500:Type A</Drawing></Item1>
    <Item2><Designation>F-2</Designation><Location>Roof</Location><Code>CX300</Code><Drawing>Centrifugal\CX300:Type B</Drawing></Item2>
    <Item3><Code>AX500-3</Code><Drawing>AX500:Type C</Drawing></Item3>
    <Item4><Designation>F-4</Designation><Drawing>AX500</Drawing></Item4>
  </Fans>
</Project>";

        public static App NewApp() => new App();

        /// <summary>
        /// A new folder with Schedule.fanx, and the selection program with its drawings folder that
        /// holds Axial\AX500.rfa and AX500.rfa. The drawing paths take this system's directory separator, as the
        /// schedules written on it would.
        /// </summary>
        public static string NewFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "addin-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "Resources", "Drawings", "Axial"));
            File.WriteAllText(Path.Combine(folder, "Resources", "Drawings", "Axial", "AX500.rfa"), "");
            File.WriteAllText(Path.Combine(folder, "Resources", "Drawings", "AX500.rfa"), "");
            File.WriteAllText(Path.Combine(folder, "SelectionProgram.exe"), "");
            File.WriteAllText(Path.Combine(folder, "Schedule.fanx"), ScheduleXml.Replace('\\', Path.DirectorySeparatorChar));
            return folder;
        }

        public static string Schedule() => Path.Combine(NewFolder(), "Schedule.fanx");

        public static FileInfo FamilyFile(string folder, string drawing) => new FileInfo(Path.Combine(folder, "Resources", "Drawings", drawing + ".rfa"));

        /// <summary>Points the selection program's registry entry, where the add-ins find the drawings, at the folder.</summary>
        public static void InstallSelectionProgram(string folder)
        {
            using (var key = Registry.CurrentUser.CreateSubKey(@"Software\Ixnonia Group\SelectionProgram"))
                key.SetValue("Path", Path.Combine(folder, "SelectionProgram.exe"));
        }

        public static IMivatraSchedule ReadSchedule(this IComponentContext context, string folder) =>
            context.Resolve<IMivatraScheduleReader>().Read(XDocument.Load(Path.Combine(folder, "Schedule.fanx")));
    }
}
