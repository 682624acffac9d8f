/*
 * Adds every item to the set; items already present are skipped, as UnionWith does.
 */
using System.Collections.Generic;

namespace PropertiesManagerNS
{
    public static class HashSetExtensions
    {
        public static void AddRange<T>(this HashSet<T> set, IEnumerable<T> items)
        {
            set.UnionWith(items);
        }
    }
}
