using System.Collections.Generic;

namespace GalnoRas.Annotation.Cache
{
    /// <summary>
    /// Defines a cache for some values
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public interface ICache
    {
        /// <summary>
        /// Caches value
        /// </summary>
        /// <param name="key">
        /// Cache key
        /// </param>
        /// <param name="value">
        /// Value should be cached
        /// </param>
        void Set(string key, object value);

        /// <summary>
        /// Extracts cached value
        /// </summary>
        /// <param name="key">
        /// Cache key
        /// </param>
        /// <param name="value">
        /// Cached value
        /// </param>
        /// <returns>
        /// True if value was extracted otherwise return false
        /// </returns>
        bool TryGetValue(string key, out object value);

        /// <summary>
        /// Get keys by pattern
        /// </summary>
        /// <param name="filter">
        /// Filter pattern. Example: "*.dll"
        /// </param>
        /// <returns>
        /// Collection of keys
        /// </returns>
        IEnumerable<string> GetKeys(string filter);
    }
}
