using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Mivatra.Windows
{
    /// <summary>
    /// Holds one layout per window key, read from and written to an XML file. Loading happens on
    /// Revit's thread and saving on a window's thread, so access is locked.
    /// </summary>
    public class WindowLayoutInfoManager : IWindowLayoutInfoManager
    {
        private readonly string fileName;
        private readonly Dictionary<string, WindowLayoutInfo> layouts = new Dictionary<string, WindowLayoutInfo>();

        public WindowLayoutInfoManager(string fileName)
        {
            this.fileName = fileName;
        }

        public IWindowLayoutInfo GetLayoutInfo(string key)
        {
            lock (layouts)
            {
                if (!layouts.TryGetValue(key, out var layout))
                    layouts.Add(key, layout = new WindowLayoutInfo(key));
                return layout;
            }
        }

        public void LoadWindowLayouts()
        {
            if (!File.Exists(fileName)) return;
            var document = XDocument.Load(fileName);
            lock (layouts)
            {
                foreach (var element in document.Root.Elements("Window"))
                {
                    var layout = (WindowLayoutInfo)GetLayoutInfo((string)element.Attribute("Key"));
                    layout.IsMaximized = (bool?)element.Attribute("IsMaximized");
                    layout.Left = (double?)element.Attribute("Left");
                    layout.Top = (double?)element.Attribute("Top");
                    layout.Width = (double?)element.Attribute("Width");
                    layout.Height = (double?)element.Attribute("Height");
                    layout.IsModified = false;
                }
            }
        }

        /// <summary>
        /// Writes every layout when any has changed since it was loaded or saved.
        /// </summary>
        public void SaveChanges()
        {
            lock (layouts)
            {
                if (!layouts.Values.Any(x => x.IsModified)) return;
                Directory.CreateDirectory(Path.GetDirectoryName(fileName));
                new XDocument(new XElement("WindowLayouts", layouts.Values.Select(x => new XElement("Window",
                    new XAttribute("Key", x.Key),
                    x.IsMaximized is null ? null : new XAttribute("IsMaximized", x.IsMaximized),
                    x.Left is null ? null : new XAttribute("Left", x.Left),
                    x.Top is null ? null : new XAttribute("Top", x.Top),
                    x.Width is null ? null : new XAttribute("Width", x.Width),
                    x.Height is null ? null : new XAttribute("Height", x.Height))))).Save(fileName);
                foreach (var layout in layouts.Values) layout.IsModified = false;
            }
        }
    }
}
