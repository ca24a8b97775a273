// Stand-in for Revit's application services, attributes and exceptions (see Document.cs).
using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.ApplicationServices
{
    public class ControlledApplication
    {
        public string RecordingJournalFilename { get; set; } = "journal.0001.txt";
    }

    public class Application
    {
        public Creation.Application Create { get; } = new Creation.Application();
        public string SharedParametersFilename { get; set; } = "";
        /// <summary>
        /// Settable here and fixed at "2022", whereas in Revit this property is read-only and gives
        /// the version of the running session.
        /// </summary>
        public string VersionNumber { get; set; } = "2022";

        /// <summary>
        /// Reads the tab-separated shared-parameter file named by SharedParametersFilename: its
        /// GROUP lines and its PARAM lines (GUID, NAME, DATATYPE, DATACATEGORY, GROUP, VISIBLE,
        /// DESCRIPTION, USERMODIFIABLE, HIDEWHENNOVALUE). Returns null when there is no such file.
        /// </summary>
        public DefinitionFile OpenSharedParameterFile()
        {
            if (!File.Exists(SharedParametersFilename)) return null;
            var rows = File.ReadAllLines(SharedParametersFilename).Select(x => x.Split('\t')).ToList();
            var parameters = rows.Where(x => x[0] == "PARAM").ToList();
            return new DefinitionFile(new DefinitionGroups(rows.Where(x => x[0] == "GROUP").Select(group => new DefinitionGroup(group[2],
                parameters.Where(x => x[5] == group[1]).Select(x => (Definition)new ExternalDefinition(Guid.Parse(x[1]), x[2], StorageTypeOf(x[3]), x.Length > 9 && x[9] == "1"))))));
        }

        static StorageType StorageTypeOf(string dataType)
        {
            switch (dataType)
            {
                case "TEXT": case "URL": return StorageType.String;
                case "INTEGER": case "NOOFPOLES": return StorageType.Integer;
                // Every other data type is stored as Double here, whereas Revit stores YESNO
                // parameters as Integer and MATERIAL parameters as ElementId.
                default: return StorageType.Double;
            }
        }
    }
}

namespace Autodesk.Revit.Creation
{
    public class Application
    {
        public TypeBinding NewTypeBinding(CategorySet categorySet) => new TypeBinding(categorySet);
    }
}

namespace Autodesk.Revit.Attributes
{
    public enum RegenerationOption { Manual }
    public enum TransactionMode { Manual, ReadOnly }

    [AttributeUsage(AttributeTargets.Class)]
    public class RegenerationAttribute : Attribute
    {
        public RegenerationAttribute(RegenerationOption option) => Option = option;
        public RegenerationOption Option { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionMode mode) => Mode = mode;
        public TransactionMode Mode { get; }
    }
}

namespace Autodesk.Revit.Exceptions
{
    public class InvalidOperationException : System.ApplicationException
    {
        public InvalidOperationException(string message) : base(message) { }
    }

    public class ArgumentException : System.ApplicationException
    {
        public ArgumentException(string message) : base(message) { }
    }
}
