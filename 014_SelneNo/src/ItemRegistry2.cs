using System.Collections.Generic;

/// <summary>
/// Stores text pairs keyed by their first value.
/// </summary>
internal sealed class ItemRegistry2
{
    /// <summary>
    /// Dictionary.Add in Register throws on a duplicate first value, and lookups throw on a null
    /// key.
    /// </summary>
    private Dictionary<string, TextPair> _items = new Dictionary<string, TextPair>();

    /// <summary>
    /// Gets the number of pairs contained in the <see cref="ItemRegistry2"/>.
    /// </summary>
    /// <returns>The number of pairs contained in the <see cref="ItemRegistry2"/>.</returns>
    public int GetCount() => _items.Count;

    /// <summary>
    /// Gets the second value of the pair registered under the specified key.
    /// </summary>
    /// <param name="key">The key of the pair.</param>
    /// <returns>
    /// The second value of the pair with the specified key, or <see langword="null"/> if the key is not found.
    /// </returns>
    public string GetLabel(string key)
    {
        // This is the same lookup as ResolveLabel. A missing key gives null instead of the
        // indexer's KeyNotFoundException.
        if (_items.ContainsKey(key))
            return _items[key].GetSecond();
        return null;
    }

    /// <summary>
    /// Adds a pair to the <see cref="ItemRegistry2"/>, keyed by its first value.
    /// </summary>
    /// <param name="fragment">The <see cref="TextPair"/> to add.</param>
    public void Register(TextPair fragment) => _items.Add(fragment.GetFirst(), fragment);

    /// <summary>
    /// Gets the second value of the pair registered under the specified key, or <see langword="null"/> if the key is not present.
    /// </summary>
    /// <param name="key">The key of the pair.</param>
    /// <returns>
    /// The second value of the pair with the specified key, or <see langword="null"/> if the key is not found.
    /// </returns>
    public string ResolveLabel(string key)
    {
        // Checking ContainsKey first means an unknown key gives null rather than an exception.
        if (_items.ContainsKey(key))
            return _items[key].GetSecond();

        return null;
    }

    /// <summary>
    /// Determines whether the <see cref="ItemRegistry2"/> contains a pair with the specified key.
    /// </summary>
    /// <param name="key">The key to locate.</param>
    /// <returns><see langword="true"/> if a pair with the key exists; otherwise, <see langword="false"/>.</returns>
    public bool Contains(string key) => _items.ContainsKey(key);
}
