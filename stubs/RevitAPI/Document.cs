// Stand-in for Autodesk Revit's API (a CAD host that is not rebuilt here). It holds only the
// members that the add-ins call, over a plain in-memory document: elements by ElementId, families
// loaded from existing .rfa files (the family is named after the file and is Mechanical
// Equipment), shared parameters read back from the shared-parameter file, parameter bindings that
// add parameters to the bound categories' elements, and transactions that roll back unless
// committed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.DB
{
    public class Document : IDisposable
    {
        readonly Dictionary<int, Element> elements = new Dictionary<int, Element>();
        readonly Dictionary<BuiltInCategory, Category> categories = new Dictionary<BuiltInCategory, Category>();
        int nextId = 1000;
        internal Transaction OpenTransaction;

        public Document(Application application)
        {
            Application = application;
            ParameterBindings = new BindingMap(this);
        }

        public Application Application { get; }
        public BindingMap ParameterBindings { get; }
        internal IEnumerable<Element> Elements => elements.Values.ToList();

        internal Category GetCategory(BuiltInCategory builtInCategory)
        {
            if (!categories.TryGetValue(builtInCategory, out var category))
                categories[builtInCategory] = category = new Category(builtInCategory);
            return category;
        }

        internal int NewId() => nextId++;

        internal void Change(Action undo)
        {
            if (OpenTransaction == null) throw new Exceptions.InvalidOperationException("Modification of the document outside a transaction.");
            OpenTransaction.Undo.Add(undo);
        }

        internal T Add<T>(T element) where T : Element
        {
            Change(() => elements.Remove(element.Id.IntegerValue));
            elements[element.Id.IntegerValue] = element;
            return element;
        }

        public Element GetElement(ElementId id) => id != null && elements.TryGetValue(id.IntegerValue, out var e) ? e : null;

        /// <summary>Deletes the element and what depends on it: a type's instances, a family's types.</summary>
        public ICollection<ElementId> Delete(ElementId elementId)
        {
            var element = GetElement(elementId) ?? throw new Exceptions.ArgumentException("The element does not exist in the document.");
            var deleted = new List<ElementId> { elementId };
            foreach (var dependent in Elements.Where(x => (x as FamilyInstance)?.Symbol == element || (x as FamilySymbol)?.Family == element))
                deleted.AddRange(Delete(dependent.Id));
            Change(() => elements[elementId.IntegerValue] = element);
            elements.Remove(elementId.IntegerValue);
            return deleted;
        }

        /// <summary>
        /// Loads the type from an existing family file; the family takes the file's name. Returns
        /// false when the file is missing or the type is already loaded.
        /// </summary>
        public bool LoadFamilySymbol(string filename, string name, out FamilySymbol symbol)
        {
            if (string.IsNullOrEmpty(filename) || string.IsNullOrEmpty(name)) throw new Exceptions.ArgumentException("filename or name is null or empty.");
            symbol = null;
            if (!File.Exists(filename)) return false;
            var familyName = Path.GetFileNameWithoutExtension(filename);
            var family = Elements.OfType<Family>().FirstOrDefault(x => string.Equals(x.Name, familyName, StringComparison.OrdinalIgnoreCase))
                ?? Add(new Family(this, familyName, GetCategory(BuiltInCategory.OST_MechanicalEquipment)));
            if (family.GetFamilySymbolIds().Any(x => GetElement(x).Name == name)) return false;
            symbol = Add(new FamilySymbol(family, name));
            return true;
        }

        public void Dispose() { }
    }

    public enum TransactionStatus { Uninitialized, Started, RolledBack, Committed }

    public class Transaction : IDisposable
    {
        readonly Document document;
        internal readonly List<Action> Undo = new List<Action>();

        public Transaction(Document document) => this.document = document;

        public TransactionStatus Status { get; private set; }

        public TransactionStatus Start(string name)
        {
            if (document.OpenTransaction != null) throw new Exceptions.InvalidOperationException("A transaction is already open.");
            document.OpenTransaction = this;
            return Status = TransactionStatus.Started;
        }

        public TransactionStatus Commit()
        {
            document.OpenTransaction = null;
            return Status = TransactionStatus.Committed;
        }

        public TransactionStatus RollBack()
        {
            document.OpenTransaction = null;
            for (var i = Undo.Count - 1; i >= 0; i--) Undo[i]();
            return Status = TransactionStatus.RolledBack;
        }

        public void Dispose()
        {
            if (Status == TransactionStatus.Started) RollBack();
        }
    }
}
