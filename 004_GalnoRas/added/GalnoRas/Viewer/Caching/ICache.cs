using System.Collections.Generic;

namespace GalnoRas.Viewer.Caching
{
    /// <summary>
    /// Keeps rendered results by key; TryGetValue is generic, so the caller states the type it
    /// expects for each key.
    /// </summary>
    public interface ICache
    {
        void Set(string key, object value);

        bool TryGetValue<TEntry>(string key, out TEntry value);

        IEnumerable<string> GetKeys(string filter);
    }
}
