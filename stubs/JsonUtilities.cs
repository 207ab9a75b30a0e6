// Newtonsoft.Json keeps its IndexOf(predicate) helper internal; this is the public extension that
// HeroCards imports from that namespace.
using System;
using System.Collections.Generic;

namespace Newtonsoft.Json.Utilities
{
    public static class CollectionExtensions
    {
        public static int IndexOf<T>(this IEnumerable<T> collection, Func<T, bool> predicate)
        {
            int index = 0;
            foreach (T value in collection)
            {
                if (predicate(value)) return index;
                index++;
            }
            return -1;
        }
    }
}
