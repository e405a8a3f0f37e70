/*
 * Wraps a string-keyed dictionary of CadEntityProperties in the NonGenericDictionary base and
 * gives typed access to it. The constructor gives the base a new dictionary and keeps a typed
 * reference to that same instance, so changes made through either view are shared.
 */
using System;
using System.Collections.Generic;

using SelneNo;

/// <summary>
/// Represents non generic dictionary.
/// </summary>
[Label]
internal sealed class NameIndexedDictionary : NonGenericDictionary, ICloneable
{
    private readonly Dictionary<string, CadEntityProperties> items;

    public NameIndexedDictionary() : base(new Dictionary<string, CadEntityProperties>())
    {
        items = (Dictionary<string, CadEntityProperties>)Dictionary;
    }

    public ICollection<string> GetKeys()
    {
        return items.Keys;
    }

    public ICollection<CadEntityProperties> GetValues()
    {
        return items.Values;
    }

    public CadEntityProperties this[string name]
    {
        get
        {
            // Throws KeyNotFoundException for a missing name; the setter adds or replaces.
            return items[name];
        }
        set
        {
            items[name] = value;
        }
    }

    public void Add2(string name, CadEntityProperties value)
    {
        // Throws on a duplicate name, unlike the indexer setter.
        items.Add(name, value);
    }

    public bool ContainsKey(string name)
    {
        return items.ContainsKey(name);
    }

    public bool RemoveKey(string name)
    {
        return items.Remove(name);
    }

    public bool TryGetValue(string name, out CadEntityProperties value)
    {
        return items.TryGetValue(name, out value);
    }

    /// <summary>
    /// Shallow copy: a new dictionary with the same keys and the same value references.
    /// </summary>
    public object Clone()
    {
        NameIndexedDictionary copy = new NameIndexedDictionary();
        foreach (string key in items.Keys)
            copy.Add2(key, items[key]);
        return copy;
    }
}
