using System.IO;

namespace VelraLia
{
    /// <summary>
    /// One fan of the project as a row of the window. ItemStatus is 0 when the fan cannot be loaded
    /// (no family file or type), 1 when it can be, and 2 when its type is in the model; ItemLabel
    /// is the row's load button text and Placed the count of placed instances as text.
    /// </summary>
    public class FanData
    {
        public string FanItemNo { get; set; }
        public string Code { get; set; }

        /// <summary>The family named by the fan's drawing, which is also the family file's name.</summary>
        public string DrawingFileNameCode { get; set; }

        public string TypeName { get; set; }
        public string FamilyFile { get; set; }
        public string ItemLabel { get; set; } = "Load";
        public int ItemStatus { get; set; }
        public string Placed { get; set; }

        public bool CanLoad => !string.IsNullOrWhiteSpace(TypeName) && File.Exists(FamilyFile);
    }
}
