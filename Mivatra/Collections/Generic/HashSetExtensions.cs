/*
 * Adds many items to a HashSet at once.
 */
using System.Collections.Generic;

namespace Mivatra.Collections.Generic
{
    public static class HashSetExtensions
    {
        public static bool AddRange<T>(this HashSet<T> hashSet, IEnumerable<T> items)
        {
            var result = false;

            foreach (var item in items)
            {
                // Example: the set {1} plus [1, 2] gives false and then true, so the method
                // returns true; empty input returns false.
                result |= hashSet.Add(item);
            }

            return result;
        }
    }
}
