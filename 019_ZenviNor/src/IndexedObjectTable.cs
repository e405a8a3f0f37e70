/*
 * Assigns dense integer indices to LinkTarget items in first-seen order. Two dictionaries, index
 * to item and item to index, are kept in step under one lock. GetOrAddIndex returns an existing
 * index or appends a new one. The indexer returns null for unknown indices, Clear empties both
 * maps, and Dispose clears once.
 */
using System;
using System.Collections.Generic;
internal sealed class IndexedObjectTable : IDisposable
{
    private readonly object syncRoot = new object();
    private readonly Dictionary<int, LinkTarget> itemsByIndex;
    private readonly Dictionary<LinkTarget, int> indexByItem;
    private bool disposed;
    internal LinkTarget this[int index]
    {
        get
        {
            LinkTarget result = null;
            lock (this.syncRoot)
            {
                // Indices only ever run from 0 to Count-1, because nothing is removed except by a
                // full Clear. Passing this range check therefore guarantees that the key exists.
                if (index >= 0 && index < this.itemsByIndex.Count)
                {
                    result = this.itemsByIndex[index];
                }
            }
            return result;
        }
    }
    internal IndexedObjectTable()
    {
        this.itemsByIndex = new Dictionary<int, LinkTarget>();
        this.indexByItem = new Dictionary<LinkTarget, int>();
    }
    public void Dispose()
    {
        this.Dispose6(true);
        GC.SuppressFinalize(this);
    }
    internal int GetOrAddIndex(LinkTarget item)
    {
        int result;
        if (item == null)
        {
            // Null is never stored and always maps to -1.
            result = -1;
        }
        else
        {
            lock (this.syncRoot)
            {
                if (this.indexByItem.ContainsKey(item))
                {
                    result = this.indexByItem[item];
                }
                else
                {
                    // The new index equals the current count. For example, after items at 0, 1 and
                    // 2, the fourth distinct item gets index 3, and asking again for any of them
                    // returns the same index.
                    int count = this.itemsByIndex.Count;
                    this.indexByItem.Add(item, count);
                    this.itemsByIndex.Add(count, item);
                    result = count;
                }
            }
        }
        return result;
    }
    internal void Clear()
    {
        lock (this.syncRoot)
        {
            this.itemsByIndex.Clear();
            this.indexByItem.Clear();
        }
    }
    protected void Dispose6(bool disposing)
    {
        // The flag makes repeated Dispose calls do nothing after the first.
        if (!this.disposed)
        {
            if (disposing)
            {
                this.Clear();
            }
            this.disposed = true;
        }
    }
}
