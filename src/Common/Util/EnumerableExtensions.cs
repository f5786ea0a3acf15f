/*
 * Sequence helpers: pick a random item, and join items into a string.
 */
using System.Collections.Generic;
using System.Linq;

namespace PelroNia.Common.Util
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Gives each item a random sort key from the shared RNG and takes the first, reading the
        /// whole sequence. An empty sequence throws.
        /// </summary>
        public static T GetRandom<T>(this IEnumerable<T> items) {
            return items
                .OrderBy(i => RNG.NextInt(0, int.MaxValue))
                .First();
        }

        public static string StringJoin<T>(this IEnumerable<T> items, string sep) => string.Join(sep, items);
    }
}
