/*
 * Holds CAD entity records with lookup by name, plus a block lookup table and block options. Name
 * queries use two caches built lazily from the items: a match list per name and a full name list.
 * AddItems discards both so they are rebuilt on the next query. Clone copies the items, clones the
 * options and rebuilds the lookup table with new layer sets holding the same layer entries.
 */
using System;
using System.Collections.Generic;

[Label]
internal class NamedItemList : SelneNo.NonGenericList, ICloneable
{
    private List<string> names;
    private readonly List<CadEntityRecord4> items;
    private CadBlockParser lookupTable;
    private CadBlockRecord options;
    protected Dictionary<string, List<CadEntityRecord4>> itemsByName = new Dictionary<string, List<CadEntityRecord4>>();
    public NamedItemList() : base(new List<CadEntityRecord4>())
    {
        // The items field is the base class's list field cast back to the record list type, so
        // both names refer to the same list.
        items = (List<CadEntityRecord4>)(list);
        lookupTable = new CadBlockParser();
        options = new CadBlockRecord();
    }
    public object Clone()
    {
        NamedItemList clone = new NamedItemList();
        clone.AddItems(items.ToArray());
        clone.options = (CadBlockRecord)options.Clone();
        NamedLayerSet copy;
        foreach (string key in lookupTable.GetBlocks().Keys)
        {
            if (!clone.lookupTable.GetBlocks().ContainsKey(key))
                clone.lookupTable.GetBlocks().Add(key, new List<NamedLayerSet>());
            foreach (NamedLayerSet source in lookupTable.GetBlocks()[key])
            {
                copy = new NamedLayerSet(source.GetLayerName());
                foreach (CadEntityValue layer in source.GetLayers())
                    copy.GetLayers().Add(layer);
                clone.GetLookupTable().GetBlocks()[key].Add(copy);
            }
        }
        return clone;
    }
    public void AddItems(CadEntityRecord4[] newItems)
    {
        lock (items)
        {
            items.AddRange(newItems);
            itemsByName = new Dictionary<string, List<CadEntityRecord4>>();
            names = null;
        }
    }
    public virtual CadEntityRecord4 FindFirstByName(string name)
    {
        // A null name returns null without taking the lock.
        if (name == null)
            return null;
        lock (items)
        {
            Dictionary<string, List<CadEntityRecord4>> cache = itemsByName;
            // A name with no matches is cached as an empty list, so repeated misses do not rescan
            // the items.
            if (!cache.ContainsKey(name))
            {
                List<CadEntityRecord4> matches = new List<CadEntityRecord4>();
                foreach (CadEntityRecord4 item in items)
                {
                    if (item.GetName() == name)
                        matches.Add(item);
                }
                cache.Add(name, matches);
            }
            // The cache is read inside the lock, and the entry for this name was added just above.
            if (cache[name].Count > 0)
                return cache[name][0];
        }
        return null;
    }
    public List<string> GetNames()
    {
        lock (this)
        {
            // Built once on first use with one name per item in list order, duplicates included,
            // and AddItems resets it to null.
            if (names == null)
            {
                names = new List<string>();
                lock (names)
                {
                    foreach (CadEntityRecord4 item in items)
                        names.Add(item.GetName());
                }
            }
        }
        return names;
    }
    public CadBlockParser GetLookupTable()
    {
        return lookupTable;
    }
    public void SetLookupTable(CadBlockParser value)
    {
        lookupTable = value;
    }
    public CadBlockRecord GetOptions()
    {
        return options;
    }
    public void SetOptions(CadBlockRecord value)
    {
        options = value;
    }
}
