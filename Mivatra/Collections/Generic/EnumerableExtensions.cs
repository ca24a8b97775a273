/*
 * Small LINQ helpers: ForEach runs an action over each element, and the OrderBySelf variants sort
 * elements by their own value, ascending or descending, with an optional comparer.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Mivatra.Collections.Generic
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// The loop runs immediately, unlike deferred LINQ operators, and an exception thrown by
        /// action stops it at that element.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> collection, Action<T> action)
        {
            foreach (var item in collection)
            {
                action(item);
            }
        }

        public static IOrderedEnumerable<T> OrderBySelf<T>(this IEnumerable<T> collection)
        {
            return collection.OrderBy(x => x);
        }

        /// <summary>
        /// A null comparer falls back to Comparer&lt;T&gt;.Default, as OrderBy does.
        /// </summary>
        public static IOrderedEnumerable<T> OrderBySelf<T>(this IEnumerable<T> collection, IComparer<T> comparer)
        {
            return collection.OrderBy(x => x, comparer);
        }

        public static IOrderedEnumerable<T> OrderBySelfDescending<T>(this IEnumerable<T> collection)
        {
            return collection.OrderByDescending(x => x);
        }

        public static IOrderedEnumerable<T> OrderBySelfDescending<T>(this IEnumerable<T> collection, IComparer<T> comparer)
        {
            return collection.OrderByDescending(x => x, comparer);
        }
    }
}
