internal sealed partial class SymbolLookup2 : System.Collections.Generic.IEnumerable<NamedItem>, System.Collections.IEnumerable
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.Collections.Generic.List<NamedItem> items;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.Collections.Generic.Dictionary<DigestRecord, System.Collections.Generic.List<NamedItem>> itemsByKey = new System.Collections.Generic.Dictionary<DigestRecord, System.Collections.Generic.List<NamedItem>>();

    public SymbolLookup2(NamedItem item)
    {
        items = new System.Collections.Generic.List<NamedItem>(1)
        {
            item
        };
        // The key's entry is the same list object as items, not a copy.
        itemsByKey[item.GetKey()] = items;
    }

    public SymbolLookup2(System.Collections.Generic.IEnumerable<NamedItem> source)
    {
        items = new System.Collections.Generic.List<NamedItem>(source);
        foreach (NamedItem item in items)
        {
            DigestRecord key = item.GetKey();
            System.Collections.Generic.List<NamedItem> list;
            if (!itemsByKey.TryGetValue(key, out list))
            {
                itemsByKey[key] = list = new System.Collections.Generic.List<NamedItem>(1);
            }
            list.Add(item);
        }
    }

    [System.Runtime.CompilerServices.IndexerName("Item")]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public NamedItem this[DigestRecord key] => GetFirst(key);

    /// <summary>
    /// Returns the earliest-added item for the key, or null when no item has it. The indexer
    /// forwards here.
    /// </summary>
    public NamedItem GetFirst(DigestRecord key)
    {
        System.Collections.Generic.List<NamedItem> list;
        if (!itemsByKey.TryGetValue(key, out list))
        {
            return null;
        }
        return list[0];
    }

    public int Count()
    {
        return items.Count;
    }

    /// <summary>
    /// Returns a fresh copy, so callers may change it without touching the lookup.
    /// </summary>
    public System.Collections.Generic.IList<NamedItem> GetAll()
    {
        return new System.Collections.Generic.List<NamedItem>(items);
    }

    public System.Collections.Generic.IList<NamedItem> GetAllFor(DigestRecord key)
    {
        System.Collections.Generic.List<NamedItem> list;
        if (!itemsByKey.TryGetValue(key, out list))
        {
            // An unknown key gives a new empty list, never null. A known key gives a copy of its
            // group.
            return new System.Collections.Generic.List<NamedItem>(0);
        }
        return new System.Collections.Generic.List<NamedItem>(list);
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    /// <summary>
    /// Returns the internal list itself, not a copy, so changes to it change what Count() and
    /// GetAll() report.
    /// </summary>
    internal System.Collections.Generic.List<NamedItem> GetItems()
    {
        return items;
    }
}
