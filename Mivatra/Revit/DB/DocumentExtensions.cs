/*
 * Extension methods that query a Revit document for elements and fetch single elements by id. Each
 * Filter overload only describes how to configure a FilteredElementCollector and hands that to the
 * Action-based overload. That overload runs the configuration, keeps the results of the requested
 * type and copies them to an array. The GetElement overloads turn an integer id into an ElementId
 * and cast the found element, optionally throwing ElementNotFoundException when nothing is found.
 */
using Autodesk.Revit.DB;
using Mivatra.Revit.Parameters;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Mivatra.Revit.DB
{
    internal static class DocumentExtensions
    {
        public static IEnumerable<T> Filter<T>(this Document document) where T : Element
        {
            return Filter<T>(document, x => x.OfClass(typeof(T)));
        }

        /// <summary>
        /// The collector matches on TNativeElement's class, and only the results that are also
        /// TApiElement survive the OfType step.
        /// </summary>
        public static IEnumerable<TApiElement> Filter<TApiElement, TNativeElement>(this Document document) where TApiElement : Element where TNativeElement : Element
        {
            return Filter<TApiElement>(document, x => x.OfClass(typeof(TNativeElement)));
        }

        public static IEnumerable<T> Filter<T>(this Document document, Action<FilteredElementCollector> filterAction) where T : Element
        {
            if (filterAction == null)
                throw new ArgumentNullException(nameof(filterAction));
            // The results are copied with ToArray while the collector is still open; a lazy
            // sequence would be enumerated after the collector had been disposed.
            using (var collector = new FilteredElementCollector(document))
            {
                filterAction(collector);
                // OfType silently drops collected elements that are not T, so a filter action
                // matching other classes just yields fewer results.
                return collector.ToElements().OfType<T>().ToArray();
            }
        }

        public static IEnumerable<T> Filter<T>(this Document document, BuiltInCategory category) where T : Element
        {
            return Filter<T>(document, x => x.OfCategory(category).OfClass(typeof(T)));
        }

        public static IEnumerable<T> Filter<T>(this Document document, BuiltInCategory category, BuiltInParameter parameter, string value) where T : Element
        {
            // The rule keeps elements whose string parameter equals value as FilterStringEquals
            // compares it; the filter objects stay alive until the using blocks close, which is
            // after Filter has built its array.
            using (var provider = new ParameterValueProvider(new ElementId(parameter)))
            using (var evaluator = new FilterStringEquals())
            using (var rule = new FilterStringRule(provider, evaluator, value))
            using (var filter = new ElementParameterFilter(rule))
                return Filter<T>(document, x => x.OfCategory(category).WherePasses(filter));
        }

        public static IEnumerable<T> Filter<T>(this Document document, BuiltInParameter parameter, string value) where T : Element
        {
            using (var provider = new ParameterValueProvider(new ElementId(parameter)))
            using (var evaluator = new FilterStringEquals())
            using (var rule = new FilterStringRule(provider, evaluator, value))
            using (var filter = new ElementParameterFilter(rule))
                return Filter<T>(document, x => x.WherePasses(filter));
        }

        public static IEnumerable<TApiElement> Filter<TApiElement, TNativeElement>(this Document document, BuiltInCategory category)
            where TApiElement : Element
            where TNativeElement : Element
        {
            return Filter<TApiElement>(document, x => x.OfCategory(category).OfClass(typeof(TNativeElement)));
        }

        public static IEnumerable<FamilyInstance> FilterInstances(this Document document, FamilySymbol symbol)
        {
            // FamilyInstanceFilter keeps the instances placed from this symbol's type id.
            using (var filter = new FamilyInstanceFilter(document, symbol.Id))
                return Filter<FamilyInstance>(document, x => x.WherePasses(filter));
        }

        public static T GetElement<T>(this Document document, ElementId elementId) where T : Element
        {
            // A plain cast: a null lookup result stays null, but an element of another type raises
            // InvalidCastException.
            return (T)document.GetElement(elementId);
        }

        public static Element GetElement(this Document document, int elementId)
        {
            return GetElement<Element>(document, elementId);
        }

        public static T GetElement<T>(this Document document, int elementId) where T : Element
        {
            return GetElement<T>(document, elementId, throwIfNotFound:false);
        }

        public static T GetElement<T>(this Document document, int elementId, bool throwIfNotFound) where T : Element
        {
            var element = GetElement<T>(document, new ElementId(elementId));
            // For example, GetElement<Wall>(document, 42, true) with no element 42 throws with the
            // message "Wall with ID 42 not found"; with throwIfNotFound false it returns null.
            if (element == null && throwIfNotFound)
                throw new ElementNotFoundException($"{typeof(T).Name} with ID {elementId} not found");
            return element;
        }

        public static IEnumerable<FamilySymbol> GetFamilySymbols(this Family family)
        {
            // The Select is lazy, so each enumeration looks the symbols up again in the family's
            // document.
            return family.GetFamilySymbolIds().Select(id => GetElement<FamilySymbol>(family.Document, id));
        }
    }
}
