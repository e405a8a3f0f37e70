/*
 * Keeps layer resource infos keyed by name and passes dmq.NamedItems to the base. Adding needs a
 * non-null item whose name is non-empty and not yet present, and removal needs a non-empty name.
 * GetItems returns a new array in the dictionary's enumeration order, so changing that array
 * leaves the registry as it was.
 */
using System;
using System.Collections.Generic;

internal sealed class NamedItemRegistry : OwnedBase
{
    private readonly Dictionary<string, LayerResourceInfo> items;
    private string name;
    private bdm owner;

    public NamedItemRegistry() : base(dmq.NamedItems)
    {
        // Ordinal ignore-case keys make "Text" and "TEXT" the same entry, so adding the second one
        // throws.
        items = new Dictionary<string, LayerResourceInfo>(StringComparer.OrdinalIgnoreCase);
    }

    public string GetName()
    {
        return name;
    }

    public void SetName(string value)
    {
        name = value;
    }

    public bdm GetOwner2()
    {
        return owner;
    }

    public void SetOwner(bdm value)
    {
        owner = value;
    }

    public LayerResourceInfo[] GetItems()
    {
        List<LayerResourceInfo> result = new List<LayerResourceInfo>(GetCount());
        Dictionary<string, LayerResourceInfo>.ValueCollection itemsCollection = items.Values;
        foreach (LayerResourceInfo item in itemsCollection)
        {
            result.Add(item);
        }

        return result.ToArray();
    }

    public int GetCount()
    {
        return items.Keys.Count;
    }

    public void AddItem(LayerResourceInfo item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109727431));
        }

        if (string.IsNullOrEmpty(item.GetName()))
        {
            throw new ArgumentException(StringTable.DecodeString(2109727474), StringTable.DecodeString(2109727260));
        }

        if (items.ContainsKey(item.GetName()))
        {
            throw new ArgumentException(StringTable.DecodeString(2109727243) + item.GetName(), StringTable.DecodeString(2109727321));
        }

        items.Add(item.GetName(), item);
    }

    public bool RemoveItem(string itemName)
    {
        if (string.IsNullOrEmpty(itemName))
        {
            throw new ArgumentException(StringTable.DecodeString(2109727474), StringTable.DecodeString(2109727300));
        }

        // A null or empty name throws, while an unknown name just returns false.
        return items.ContainsKey(itemName) && items.Remove(itemName);
    }
}
