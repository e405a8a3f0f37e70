/*
 * Wraps a char-to-string dictionary behind an indexer and keeps a capacity number fixed at
 * construction.
 */
using System.Collections.Generic;

internal sealed class CharStringMap
{
    private readonly IDictionary<char, string> map;
    private readonly int capacity;

    internal CharStringMap(int capacity)
    {
        this.capacity = capacity;
        this.map = new Dictionary<char, string>();
    }

    internal int GetCapacity()
    {
        return this.capacity;
    }

    internal string this[char key]
    {
        get
        {
            string value;
            // TryGetValue leaves value null for an absent key, so reading an unmapped character
            // returns null rather than throwing.
            this.map.TryGetValue(key, out value);
            return value;
        }
        set
        {
            // Assigning to a key that already exists replaces its string.
            this.map[key] = value;
        }
    }
}
