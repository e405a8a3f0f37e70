/*
 * A string-keyed map of DwgLayoutRecord values over the dictionary held by its base class.
 * AddEntry ignores null or empty keys and throws on a duplicate key, whereas the indexer setter
 * adds or overwrites. Clone builds a new map that holds the same record references.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using SelneNo;

[TagAttribute]
internal sealed class StringKeyedDictionary : NonGenericDictionary, ICloneable
{
    readonly Dictionary<string, DwgLayoutRecord> entries;
    public StringKeyedDictionary() : base(new Dictionary<string, DwgLayoutRecord>())
    {
        entries = (Dictionary<string, DwgLayoutRecord>)Dictionary;
    }

    public ICollection<string> GetKeys()
    {
        return entries.Keys;
    }

    public ICollection<DwgLayoutRecord> GetValues()
    {
        return entries.Values;
    }
    [IndexerName("Entry")]
    public DwgLayoutRecord this[string key]
    {
        // Throws KeyNotFoundException for an absent key; TryGetEntry is the non-throwing lookup.
        get => entries[key];
        set => entries[key] = value;
    }

    public void AddEntry(string key, DwgLayoutRecord value)
    {

        if (string.IsNullOrEmpty(key)) return;

        entries.Add(key, value);
    }

    public bool HasEntry(string key)
    {
        return entries.ContainsKey(key);
    }

    public bool RemoveEntry(string key)
    {
        return entries.Remove(key);
    }

    public bool TryGetEntry(string key, out DwgLayoutRecord value)
    {
        return entries.TryGetValue(key, out value);
    }

    public object Clone()
    {
        var dictionaryCopy = new StringKeyedDictionary();
        foreach (string key in entries.Keys)
        {
            dictionaryCopy[key] = entries[key];
        }

        return dictionaryCopy;
    }
}
