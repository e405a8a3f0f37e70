/*
 * Holds an ordered list of CacheEntryStore objects, pushes a string to each of them through
 * ApplyText and disposes them together.
 */
using System;
using System.Collections.Generic;
#pragma warning disable CS1591
internal sealed class DisposableItemList : IDisposable
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly List<CacheEntryStore> items;
    public DisposableItemList()
    {
        items = new List<CacheEntryStore>();
    }
    public IList<CacheEntryStore> GetItems()
    {
        return this.items;
    }
    /// <summary>
    /// Replaces this list's contents with the other list's entries; both lists then reference the
    /// same objects rather than copies.
    /// </summary>
    public void CopyFrom(DisposableItemList other)
    {
        items.Clear();
        for (int i = 0; i < other.items.Count; i++)
        {
            CacheEntryStore item = other.items[i];
            items.Add(item);
        }
    }
    /// <summary>
    /// Clears the list first, so the given array replaces any earlier entries rather than extending
    /// them.
    /// </summary>
    public void AddRange(CacheEntryStore[] entries)
    {
        this.items.Clear();
        this.items.AddRange(entries);
    }
    public void Add(CacheEntryStore entry)
    {
        this.items.Add(entry);
    }
    public void ApplyText(string value)
    {
        for (int i = 0; i < items.Count; i++)
        {
            items[i].SaveTo(value);
        }
    }
    /// <summary>
    /// Null entries are skipped, and the list itself is not emptied, so entries stay referenced
    /// after disposal.
    /// </summary>
    public void Dispose()
    {
        if (items != null)
        {
            CacheEntryStore e = null;
            foreach (CacheEntryStore element in items)
            {
                e = element;
                e?.Dispose();
            }
        }
    }
}
