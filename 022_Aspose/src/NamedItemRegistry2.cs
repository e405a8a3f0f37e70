/*
 * Maps names to NamePair items in a dictionary. Add keys each item by its Name and throws if that
 * name is already registered. GetItemValue and FindItemValue behave the same way: each returns the
 * item's Value, or null for an unknown name.
 */
using System.Collections.Generic;

internal sealed class NamedItemRegistry2 {
    private Dictionary<string, NamePair> items = new Dictionary<string, NamePair>();

    public NamedItemRegistry2()
    {
    }

    public int ItemCount() => 
        this.items.Count;

    public string GetItemValue(string name)
    {
        if (this.items.ContainsKey(name))
        {
            return this.items[name].Value();
        }
        return null;
    }

    public void Add(NamePair item)
    {
        this.items.Add(item.Name(), item);
    }

    public string FindItemValue(string name)
    {
        if (this.items.ContainsKey(name))
        {
            return this.items[name].Value();
        }
        return null;
    }

    public bool ContainsName(string name) => 
        this.items.ContainsKey(name);
}
