using System;
using System.IO;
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
      <Description>Axial fan</Description><RequiredVolume>1500</RequiredVolume><HubDiameter>304.8</HubDiameter><Quantity>2</Quantity>
      <Drawing>Axial\AX500:Type A</Drawing></Item1>
    <Item2><Designation>F-2</Designation><Location>Roof</Location><Code>CX300</Code><Drawing>Centrifugal\CX300:Type B</Drawing></Item2>
  </Fans>
</Project>";

        public static App NewApp() => new App();

        /// <summary>A new folder with Schedule.fanx and Drawings\Axial\AX500.rfa.</summary>
        public static string NewFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "addin-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "Drawings", "Axial"));
            File.WriteAllText(Path.Combine(folder, "Drawings", "Axial", "AX500.rfa"), "");
            File.WriteAllText(Path.Combine(folder, "Schedule.fanx"), ScheduleXml);
            return folder;
        }

        public static string Schedule() => Path.Combine(NewFolder(), "Schedule.fanx");
    }
}
