using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Mivatra.Data;
using Mivatra.Revit.UI.Windows;
using Serilog;

namespace VelraLia
{
    public static class ReadFanData
    {
        /// <summary>
        /// Reads the .fanx file with Mivatra's schedule reader; the fans keep the file's order and
        /// are numbered from 1. Family files are looked for as Mivatra looks for them: in the
        /// selection program's drawings folder, under the drawing's path and family name. When the
        /// file cannot be read, the current project is kept, or an empty one is made for the file.
        /// </summary>
        public static FanProject ReadfanxRevitFanProjectData(string fanxFilePath, FanProject current)
        {
            var folderPath = Path.GetDirectoryName(fanxFilePath);
            var project = new FanProject { FileName = Path.GetFileName(fanxFilePath), FolderName = Path.GetFileName(folderPath), FolderPath = folderPath };
            IMivatraSchedule schedule;
            try
            {
                schedule = new MivatraScheduleReader(Log.Logger).Read(XDocument.Load(fanxFilePath));
            }
            catch (Exception)
            {
                return current ?? project;
            }

            project.ProjectName = schedule.ProjectName;
            project.Builder = schedule.BuilderName;
            project.Contractor = schedule.ContractorName;
            project.QuoteNumber = schedule.QuoteNumber;
            project.Revision = schedule.Revision;
            project.QuoteDate = schedule.QuoteDate;

            var drawings = new MivatraSelectionProgramContext().DrawingDirectory;
            project.FanItemList = schedule.Fans.Select((fan, index) =>
            {
                FanViewModelFactory.TryCreateDrawingViewModel(fan, out var drawing);
                var familyFile = drawings is null || drawing?.FamilyName is null ? null : Path.Combine(drawings.FullName, drawing.Path ?? "", drawing.FamilyName + ".rfa");
                var fanData = new FanData { FanItemNo = (index + 1).ToString(), Code = fan.CatalogueNo, DrawingFileNameCode = drawing?.FamilyName, TypeName = drawing?.TypeName, FamilyFile = familyFile };
                fanData.ItemStatus = fanData.CanLoad ? 1 : 0;
                return fanData;
            }).ToList();
            return project;
        }
    }
}
