/*
 * Keeps ruc entries keyed by unique string keys. Entries can be reached by key for removal and by
 * position for reading, and the collection enumerates through the map's Values. Entries are added
 * one key/value pair at a time, or taken from a ShapeIdentity's identifier and title. Clone builds
 * a new collection by adding each entry's duid() and duie() again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Internal use.
/// </summary>
internal sealed class EntryCollection2 : IEnumerable<ruc>
{
    /// <summary>
    /// Hidden from the debugger view; all storage and lookups go through this map.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ItemMap<ruc> mItems = new ItemMap<ruc>();

    /// <summary>
    /// Internal use.
    /// </summary>
    internal void AddEntry(string key, string value)
    {
        ArgumentGuard.Require(key, StringTable2.Lookup(-2076743479));

        // Duplicate keys are refused with InvalidOperationException instead of replacing the
        // existing entry.
        if (mItems.ContainsKey(key))
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2076450846));
        }

        mItems.Add(key, new ruc(key, value));
    }

    /// <summary>
    /// Internal use.
    /// </summary>
    internal void AddFrom(ShapeIdentity element)
    {
        AddEntry(element.GetIdentifier(), element.GetTitle());
    }

    /// <summary>
    /// Internal use.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal ruc this[int index]
    {
        // Position-based access reads the map's Values in the order the map keeps them, and the
        // same order is used by RemoveAt and enumeration.
        get { return mItems.Values[index]; }
    }

    /// <summary>
    /// Internal use.
    /// </summary>
    internal void RemoveEntry(string key)
    {
        mItems.Remove(key);
    }

    /// <summary>
    /// Internal use.
    /// </summary>
    internal void RemoveAt(int index)
    {
        mItems.RemoveAt(index);
    }

    /// <summary>
    /// Internal use.
    /// </summary>
    internal void ClearEntries()
    {
        mItems.Clear();
    }

    /// <summary>
    /// Internal use.
    /// </summary>
    internal int GetCount()
    {
        return mItems.Count;
    }

    public IEnumerator<ruc> GetEnumerator()
    {
        return mItems.Values.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    /// <summary>
    /// Internal use.
    /// </summary>
    internal EntryCollection2 Clone()
    {
        // Each entry goes through AddEntry, so the clone applies the same key check and duplicate
        // rule and holds new ruc objects built from each entry's two values.
        EntryCollection2 items = new EntryCollection2();
        foreach (ruc mitem in this)
        {
            items.AddEntry(mitem.duid(), mitem.duie());
        }

        return items;
    }
}
