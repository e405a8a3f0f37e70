/*
 * Wraps a Dictionary so that lookups of missing keys return a fixed default value instead of
 * throwing. Set adds a new key or overwrites an existing one, and Remove on an absent key does
 * nothing. As with Dictionary, a null key throws.
 */
using System.Collections.Generic;

internal class DefaultValueMap<TKey, TValue>
{

    private Dictionary<TKey, TValue> entries;
    private TValue defaultValue;

    public DefaultValueMap(TValue defaultValue)
    {
        this.entries = new Dictionary<TKey, TValue>();
        this.defaultValue = defaultValue;
    }

    public void Set(TKey key, TValue value)
    {
        if (this.entries.ContainsKey(key))
        {
            this.entries[key] = value;
        }
        else
        {
            this.entries.Add(key, value);
        }
    }

    public TValue Get(TKey key)
    {
        if (this.entries.ContainsKey(key))
        {
            return this.entries[key];
        }
        else
        {
            // A miss does not store the default, so HasKey and Count are unchanged after a failed
            // lookup.
            return this.defaultValue;
        }
    }

    public void Remove(TKey key)
    {
        this.entries.Remove(key);
    }

    public bool HasKey(TKey key)
    {
        return this.entries.ContainsKey(key);
    }

    public int Count()
    {
        return this.entries.Count;
    }
}
