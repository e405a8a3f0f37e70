/*
 * Keeps a name-keyed dictionary of entries that derived classes supply. It can list them as name
 * and entry pairs. It looks an entry up by exact key or, failing that, by asking each entry
 * whether it carries the name.
 */
using System;
using System.Collections.Generic;

internal abstract class NamedSymbolTable : IDisposable
{
    public FontFace[] GetItemArray()
    {
        // The list is presized to the dictionary count, and items follow the dictionary's
        // enumeration order.
        List<FontFace> list = new List<FontFace>(this.GetItemsByName().Count);
        foreach (var keyValuePair in this.GetItemsByName())
        {
            FontFace item = new FontFace(keyValuePair.Key, keyValuePair.Value);
            list.Add(item);
        }
        return list.ToArray();
    }

    protected internal Dictionary<string, NameIndex> GetItemsByName()
    {
        return this.itemsByName;
    }

    protected internal void SetItemsByName(Dictionary<string, NameIndex> items)
    {
        this.itemsByName = items;
    }

    public void Dispose()
    {
        // Derived classes release their resources in Dispose4; finalization is then suppressed.
        this.Dispose4(true);
        GC.SuppressFinalize(this);
    }

    internal NameIndex FindItem(string name)
    {
        NameIndex result;
        // The exact key is tried first. On a miss, a linear scan returns the first entry that
        // claims the name, or null if none does. A null name makes TryGetValue throw.
        if (!this.GetItemsByName().TryGetValue(name, out result))
        {
            foreach (NameIndex nameIndex in this.GetItemsByName().Values)
            {
                if (nameIndex.ContainsName(name))
                {
                    result = nameIndex;
                    break;
                }
            }
        }
        return result;
    }

    protected virtual void Dispose4(bool disposing)
    {
    }

    private Dictionary<string, NameIndex> itemsByName;
}
