using System.Collections.Generic;

namespace GalnoRas.Conversion.Caching
{
    /// <summary>
    /// Describes the basic functionality of cache.
    /// </summary>
    public interface ICache
    {
        /// <summary>
        /// Sets the value to cache.
        /// </summary>
        /// <param name="key">Cache key.</param>
        /// <param name="value">Cache value.</param>
        void Set(string key, object value);

        /// <summary>
        /// Tries to get the value from cache.
        /// </summary>
        /// <param name="key">Cache key.</param>
        /// <param name="value">Cache value.</param>
        /// <returns>Returns true if value was found in cache, otherwise returns false.</returns>
        bool TryGetValue(string key, out object value);

        /// <summary>
        /// Gets cache keys.
        /// </summary>
        /// <param name="filter">Filter (ends width condition).</param>
        /// <returns>Returns cache keys if any was found, otherwise returns empty collection.</returns>
        IEnumerable<string> GetKeys(string filter);
    }
}
