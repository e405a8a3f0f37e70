using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Conversion.Caching
{
    /// <summary>
    /// Cache providing by memory
    /// </summary>
    [ComVisible(false)]
    public sealed class MemoryCache : ICache
    {
        private readonly Dictionary<string, object> _internalCache = new Dictionary<string, object>();

        /// <summary>
        /// Constructor
        /// </summary>
        public MemoryCache()
        {
        }

        /// <summary>
        /// Add
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public void Set(string key, object value)
        {
            if (value == null)
            {
                return;
            }

            // Removing first lets Add replace an entry; Add alone throws on a duplicate key.
            if (_internalCache.ContainsKey(key))
                _internalCache.Remove(key);

            // The stored stream is a copy, so later changes to the caller's stream do not reach
            // the cache.
            var bytes = ((MemoryStream)value).ToArray();
            var ms = new MemoryStream();
            ms.Write(bytes, 0, bytes.Length);
            // After Write the copy's Position is at the end. TryGetValue returns this same
            // instance on every hit, so readers seek to 0 first.
            _internalCache.Add(key, ms);
        }
        
        /// <summary>
        /// Get
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns>true of false if found</returns>
        public bool TryGetValue(string key, out object value)
        {
            return _internalCache.TryGetValue(key, out value);
        }

        public IEnumerable<string> GetKeys(string filter)
        {
            foreach (var key in _internalCache.Keys)
            {
                // A key counts when it ends with the filter, compared case-sensitively.
                if (key.EndsWith(filter, System.StringComparison.Ordinal))
                {
                    yield return key;
                }
            }
        }
    }
}
