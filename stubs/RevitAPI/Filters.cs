// Stand-in for Revit's element collector and filters (see Document.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class FilteredElementCollector : IEnumerable<Element>, IDisposable
    {
        IEnumerable<Element> elements;

        /// <summary>
        /// Elements can be listed or iterated here with no filter applied, whereas Revit throws an
        /// InvalidOperationException when a collector with no filter is iterated or its elements
        /// are extracted.
        /// </summary>
        public FilteredElementCollector(Document document) => elements = document.Elements;

        public FilteredElementCollector OfClass(Type type) => Where(type.IsInstanceOfType);
        public FilteredElementCollector OfCategory(BuiltInCategory category) => Where(x => x.Category?.BuiltInCategory == category);
        public FilteredElementCollector WherePasses(ElementFilter filter) => Where(filter.Passes);
        public IList<Element> ToElements() => elements.ToList();
        public IEnumerator<Element> GetEnumerator() => elements.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public void Dispose() { }

        FilteredElementCollector Where(Func<Element, bool> predicate)
        {
            elements = elements.Where(predicate).ToList();
            return this;
        }
    }

    public abstract class ElementFilter : IDisposable
    {
        internal abstract bool Passes(Element element);
        public void Dispose() { }
    }

    public class FamilyInstanceFilter : ElementFilter
    {
        readonly ElementId familySymbolId;
        public FamilyInstanceFilter(Document document, ElementId familySymbolId) => this.familySymbolId = familySymbolId;
        internal override bool Passes(Element element) => (element as FamilyInstance)?.Symbol.Id == familySymbolId;
    }

    public class ElementParameterFilter : ElementFilter
    {
        readonly FilterRule rule;
        public ElementParameterFilter(FilterRule rule) => this.rule = rule;
        internal override bool Passes(Element element) => rule.Passes(element);
    }

    public abstract class FilterRule : IDisposable
    {
        internal abstract bool Passes(Element element);
        public void Dispose() { }
    }

    public class FilterStringRule : FilterRule
    {
        readonly FilterableValueProvider provider;
        readonly FilterStringRuleEvaluator evaluator;
        readonly string value;

        public FilterStringRule(FilterableValueProvider valueProvider, FilterStringRuleEvaluator evaluator, string ruleString)
        {
            provider = valueProvider;
            this.evaluator = evaluator;
            value = ruleString;
        }

        internal override bool Passes(Element element) => provider.GetString(element) is string text && evaluator.Evaluate(text, value);
    }

    public abstract class FilterableValueProvider : IDisposable
    {
        internal abstract string GetString(Element element);
        public void Dispose() { }
    }

    public class ParameterValueProvider : FilterableValueProvider
    {
        readonly ElementId parameterId;
        public ParameterValueProvider(ElementId parameter) => parameterId = parameter;
        internal override string GetString(Element element) =>
            element.Parameters.OfType<Parameter>().FirstOrDefault(x => x.Id == parameterId)?.AsString();
    }

    public abstract class FilterStringRuleEvaluator : IDisposable
    {
        internal abstract bool Evaluate(string text, string ruleString);
        public void Dispose() { }
    }

    public class FilterStringEquals : FilterStringRuleEvaluator
    {
        internal override bool Evaluate(string text, string ruleString) => text == ruleString;
    }
}
