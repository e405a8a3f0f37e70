/// <summary>
/// Maps pairs of long identifiers to long values, packing each pair into one ulong key. AddAll and
/// MergeFrom keep existing entries, while AddOrReplace overwrites only when replace is true.
/// Lookups return -2 for an absent pair.
/// </summary>
internal sealed class ValueMap
{
    private readonly System.Collections.Generic.Dictionary<ulong, long> values;

    internal ValueMap()
    {
        values = new System.Collections.Generic.Dictionary<ulong, long>();
    }

    internal long GetCount()
    {
        return values.Count;
    }

    internal void AddAll(System.Collections.Generic.List<wwu> items)
    {
        foreach (wwu item in items)
        {
            AddOrReplace(item, false);
        }
    }

    internal void MergeFrom(ValueMap other)
    {
        foreach (System.Collections.Generic.KeyValuePair<ulong, long> pair in other.values)
        {
            if (!values.ContainsKey(pair.Key))
            {
                values.Add(pair.Key, pair.Value);
            }
        }
    }

    internal void AddOrReplace(wwu item, bool replace)
    {
        ulong key = MakeKey(item.exjs(), item.exjt());
        // Items whose exjw() is false are stored as -1, which keeps them distinct from the -2 that
        // GetValue returns for a missing key.
        long value = item.exjw() ? item.exju() : -1L;
        if (replace)
        {
            values[key] = value;
            return;
        }

        if (!values.ContainsKey(key))
        {
            values.Add(key, value);
        }
    }

    internal void Clear()
    {
        values.Clear();
    }

    /// <summary>
    /// Uses 0 as the second part, so the key read is first * 100000.
    /// </summary>
    internal long GetValueOrDefault(long first)
    {
        return GetValue(first, 0L);
    }

    internal bool HasFirstKey(long first)
    {
        return HasKeyPair(first, 0L);
    }

    internal bool HasKeyPair(long first, long second)
    {
        ulong key = MakeKey(first, second);
        return values.ContainsKey(key);
    }

    internal long GetValue(long first, long second)
    {
        ulong key = MakeKey(first, second);
        if (values.ContainsKey(key))
        {
            return values[key];
        }

        return -2L;
    }

    /// <summary>
    /// Example: first 3 and second 42 give 3 * 100000 + 42 = 300042. The signed sum is then cast to
    /// ulong.
    /// </summary>
    private ulong MakeKey(long first, long second)
    {
        return (ulong)(first * 100000L + second);
    }
}
