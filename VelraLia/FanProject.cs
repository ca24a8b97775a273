using System.Collections.Generic;

namespace VelraLia
{
    /// <summary>
    /// The project read from a .fanx file: its header details, the file it came from and its fans.
    /// </summary>
    public class FanProject
    {
        public string ProjectName { get; set; }
        public string Builder { get; set; }
        public string Contractor { get; set; }
        public string QuoteNumber { get; set; }
        public string Revision { get; set; }
        public string QuoteDate { get; set; }
        public string FileName { get; set; }
        public string FolderName { get; set; }
        public string FolderPath { get; set; }
        public List<FanData> FanItemList { get; set; } = new List<FanData>();
    }
}
