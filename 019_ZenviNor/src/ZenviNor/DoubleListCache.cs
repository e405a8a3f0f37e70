/*
 * Wraps a dictionary passed in by the caller and returns its list under key 1230, or null when
 * that key is absent.
 */
using System.Collections.Generic;

namespace ZenviNor
{
    internal sealed class DoubleListCache
    {
        private Dictionary<int, List<double>> values = new Dictionary<int, List<double>>();

        internal DoubleListCache(Dictionary<int, List<double>> values)
        {
            this.values = values;
        }

        internal List<double> GetCachedValues()
        {
            values.TryGetValue(1230, out var value);
            return value;
        }
    }
}
