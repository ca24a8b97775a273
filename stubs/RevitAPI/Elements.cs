// Stand-in for Revit's elements, ids and categories (see Document.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum BuiltInCategory { INVALID = -1, OST_MechanicalEquipment = -2001140 }

    public enum BuiltInParameter { INVALID = -1, ALL_MODEL_DESCRIPTION = -1002001, ALL_MODEL_MANUFACTURER = -1002002 }

    public class ElementId : IEquatable<ElementId>
    {
        public static readonly ElementId InvalidElementId = new ElementId(-1);

        public ElementId(int id) => IntegerValue = id;
        public ElementId(BuiltInParameter parameter) : this((int)parameter) { }
        public ElementId(BuiltInCategory category) : this((int)category) { }

        public int IntegerValue { get; }

        public bool Equals(ElementId other) => other is not null && other.IntegerValue == IntegerValue;
        public override bool Equals(object obj) => Equals(obj as ElementId);
        public override int GetHashCode() => IntegerValue;
        public override string ToString() => IntegerValue.ToString();
        public static bool operator ==(ElementId a, ElementId b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(ElementId a, ElementId b) => !(a == b);
    }

    public class Category
    {
        internal Category(BuiltInCategory builtInCategory)
        {
            BuiltInCategory = builtInCategory;
            Id = new ElementId(builtInCategory);
            // Every category other than Mechanical Equipment is named after its enum member here,
            // whereas Revit gives each category its display name.
            Name = builtInCategory == BuiltInCategory.OST_MechanicalEquipment ? "Mechanical Equipment" : builtInCategory.ToString();
        }

        internal BuiltInCategory BuiltInCategory { get; }
        public ElementId Id { get; }
        public string Name { get; }
    }

    public class CategorySet : IEnumerable
    {
        readonly List<Category> categories = new List<Category>();

        public bool Insert(Category category)
        {
            if (categories.Any(x => x.Id == category.Id)) return false;
            categories.Add(category);
            return true;
        }

        public bool Contains(Category category) => category != null && categories.Any(x => x.Id == category.Id);
        public IEnumerator GetEnumerator() => categories.GetEnumerator();
    }

    public class ElementSet
    {
    }

    public class Element : IDisposable
    {
        string name;
        internal readonly Dictionary<object, object> Values = new Dictionary<object, object>();

        internal Element(Document document, string name, Category category)
        {
            Document = document;
            this.name = name;
            Category = category;
            Id = new ElementId(document.NewId());
        }

        public ElementId Id { get; }
        public Document Document { get; }
        public Category Category { get; }

        public virtual string Name
        {
            get => name;
            set
            {
                var old = name;
                Document.Change(() => name = old);
                name = value;
            }
        }

        /// <summary>The element's own parameters and the shared parameters bound to its category.</summary>
        public ParameterSet Parameters => new ParameterSet(OwnParameters().Concat(Document.ParameterBindings.ParametersOf(this)));

        /// <summary>
        /// Plain elements have no built-in parameters here, and types have only the two below,
        /// whereas in Revit every element carries many built-in parameters.
        /// </summary>
        internal virtual IEnumerable<Parameter> OwnParameters() => Enumerable.Empty<Parameter>();

        public void Dispose() { }
    }

    public class ElementType : Element
    {
        internal ElementType(Document document, string name, Category category) : base(document, name, category) { }

        public virtual string FamilyName => null;

        internal override IEnumerable<Parameter> OwnParameters()
        {
            yield return new Parameter(this, new InternalDefinition(BuiltInParameter.ALL_MODEL_MANUFACTURER, "Manufacturer"));
            yield return new Parameter(this, new InternalDefinition(BuiltInParameter.ALL_MODEL_DESCRIPTION, "Description"));
        }
    }

    public class Family : Element
    {
        internal Family(Document document, string name, Category category) : base(document, name, category) { }

        public ISet<ElementId> GetFamilySymbolIds() =>
            new HashSet<ElementId>(Document.Elements.OfType<FamilySymbol>().Where(x => x.Family == this).Select(x => x.Id));
    }

    public class FamilySymbol : ElementType
    {
        internal FamilySymbol(Family family, string name) : base(family.Document, name, family.Category) => Family = family;

        public Family Family { get; }
        public override string FamilyName => Family.Name;
    }

    public class FamilyInstance : Element
    {
        FamilySymbol symbol;

        /// <summary>Places an instance of the type in the type's document (inside a transaction).</summary>
        public FamilyInstance(FamilySymbol symbol) : base(symbol.Document, symbol.Name, symbol.Category)
        {
            // Instances come from this public constructor here, whereas Revit's FamilyInstance has
            // no public constructor and instances are placed through the document's creation
            // methods, such as NewFamilyInstance.
            this.symbol = symbol;
            Document.Add(this);
        }

        public FamilySymbol Symbol
        {
            get => symbol;
            set
            {
                var old = symbol;
                Document.Change(() => symbol = old);
                symbol = value;
            }
        }
    }
}
