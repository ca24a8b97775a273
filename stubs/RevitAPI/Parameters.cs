// Stand-in for Revit's parameters, shared-parameter definitions and bindings (see Document.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum StorageType { None, Integer, Double, String, ElementId }

    public enum BuiltInParameterGroup { INVALID = -1, PG_IDENTITY_DATA, PG_DATA, PG_MECHANICAL_AIRFLOW, PG_MECHANICAL, PG_ELECTRICAL, PG_GEOMETRY, PG_MATERIALS }

    public abstract class Definition
    {
        protected Definition(string name, StorageType storageType)
        {
            Name = name;
            StorageType = storageType;
        }

        public string Name { get; }
        internal StorageType StorageType { get; }
        internal abstract object Key { get; }
    }

    public class InternalDefinition : Definition
    {
        internal InternalDefinition(BuiltInParameter builtInParameter, string name) : base(name, StorageType.String)
        {
            BuiltInParameter = builtInParameter;
            Id = new ElementId(builtInParameter);
        }

        public BuiltInParameter BuiltInParameter { get; }
        public ElementId Id { get; }
        internal override object Key => BuiltInParameter;
    }

    public class ExternalDefinition : Definition
    {
        internal ExternalDefinition(Guid guid, string name, StorageType storageType, bool hideWhenNoValue) : base(name, storageType)
        {
            GUID = guid;
            HideWhenNoValue = hideWhenNoValue;
        }

        public Guid GUID { get; }
        public bool HideWhenNoValue { get; }
        internal override object Key => GUID;
    }

    public class Parameter
    {
        readonly Element element;

        internal Parameter(Element element, Definition definition, ElementId id = null)
        {
            this.element = element;
            Definition = definition;
            Id = id ?? (definition as InternalDefinition)?.Id ?? ElementId.InvalidElementId;
        }

        public Definition Definition { get; }
        public ElementId Id { get; }
        public StorageType StorageType => Definition.StorageType;
        /// <summary>
        /// Every parameter is writable here, whereas in Revit some parameters are read-only and
        /// report true.
        /// </summary>
        public bool IsReadOnly => false;
        public bool IsShared => Definition is ExternalDefinition;
        public Guid GUID => (Definition as ExternalDefinition)?.GUID ?? throw new Exceptions.InvalidOperationException("The parameter is not shared.");
        public bool HasValue => element.Values.ContainsKey(Definition.Key);

        public string AsString() => Value as string;
        public double AsDouble() => Value is double d ? d : 0;
        public int AsInteger() => Value is int i ? i : 0;
        object Value => element.Values.TryGetValue(Definition.Key, out var value) ? value : null;

        public bool Set(string value) => StorageType == StorageType.String && Write(value);
        public bool Set(double value) => StorageType == StorageType.Double && Write(value);
        public bool Set(int value) => StorageType == StorageType.Integer && Write(value);

        public bool ClearValue()
        {
            if (!HasValue) return true;
            var old = Value;
            element.Document.Change(() => element.Values[Definition.Key] = old);
            return element.Values.Remove(Definition.Key);
        }

        bool Write(object value)
        {
            var had = element.Values.TryGetValue(Definition.Key, out var old);
            element.Document.Change(() => { if (had) element.Values[Definition.Key] = old; else element.Values.Remove(Definition.Key); });
            element.Values[Definition.Key] = value;
            return true;
        }
    }

    public class ParameterSet : IEnumerable
    {
        readonly List<Parameter> parameters;
        internal ParameterSet(IEnumerable<Parameter> parameters) => this.parameters = parameters.ToList();
        public IEnumerator GetEnumerator() => parameters.GetEnumerator();
    }

    public abstract class Binding { }

    public abstract class ElementBinding : Binding
    {
        protected ElementBinding(CategorySet categories) => Categories = categories;
        public CategorySet Categories { get; set; }
    }

    /// <summary>Binds a parameter to the types (ElementType) of its categories.</summary>
    public class TypeBinding : ElementBinding
    {
        public TypeBinding(CategorySet categories) : base(categories) { }
    }

    public class BindingMap
    {
        readonly Document document;
        readonly Dictionary<object, (Definition Definition, ElementBinding Binding, ElementId Id)> bindings = new Dictionary<object, (Definition, ElementBinding, ElementId)>();

        internal BindingMap(Document document) => this.document = document;

        public Binding this[Definition definition] => bindings.TryGetValue(definition.Key, out var entry) ? entry.Binding : null;

        public bool Contains(Definition definition) => bindings.ContainsKey(definition.Key);

        public bool Insert(Definition definition, Binding binding, BuiltInParameterGroup group) =>
            !Contains(definition) && ReInsert(definition, binding, group);

        /// <summary>
        /// The group argument is ignored here, so a bound parameter belongs to no group, whereas
        /// Revit shows the parameter under the given group in an element's properties.
        /// </summary>
        public bool ReInsert(Definition definition, Binding binding, BuiltInParameterGroup group)
        {
            if (!(binding is ElementBinding elementBinding)) return false;
            var had = bindings.TryGetValue(definition.Key, out var old);
            document.Change(() => { if (had) bindings[definition.Key] = old; else bindings.Remove(definition.Key); });
            bindings[definition.Key] = (definition, elementBinding, had ? old.Id : new ElementId(document.NewId()));
            return true;
        }

        internal IEnumerable<Parameter> ParametersOf(Element element) =>
            bindings.Values
                .Where(x => x.Binding.Categories.Contains(element.Category) && (x.Binding is TypeBinding) == (element is ElementType))
                .Select(x => new Parameter(element, x.Definition, x.Id));
    }

    public class DefinitionFile : IDisposable
    {
        internal DefinitionFile(DefinitionGroups groups) => Groups = groups;
        public DefinitionGroups Groups { get; }
        public void Dispose() { }
    }

    public class DefinitionGroups
    {
        readonly List<DefinitionGroup> groups;
        internal DefinitionGroups(IEnumerable<DefinitionGroup> groups) => this.groups = groups.ToList();
        public DefinitionGroup this[string name] => groups.FirstOrDefault(x => x.Name == name);
    }

    public class DefinitionGroup : IDisposable
    {
        internal DefinitionGroup(string name, IEnumerable<Definition> definitions)
        {
            Name = name;
            Definitions = new Definitions(definitions);
        }

        public string Name { get; }
        public Definitions Definitions { get; }
        public void Dispose() { }
    }

    public class Definitions
    {
        readonly List<Definition> definitions;
        internal Definitions(IEnumerable<Definition> definitions) => this.definitions = definitions.ToList();
        public Definition this[string name] => definitions.FirstOrDefault(x => x.Name == name);
    }
}
