/*
 * Groups binary records into buckets keyed by integers. BeginEntry opens a bucket for the current
 * key, AddPendingItem fills it, and CommitEntry stores it in the dictionary, replacing any bucket
 * already stored under that key. The dictionary is only created on the first commit, so lookups
 * before then return null and removals do nothing. Each bucket has an active flag that SetFlag
 * changes and RemoveEmpty reads. The selected key, -1 after a reset, is only stored and returned
 * here.
 */
using System;
using System.Collections.Generic;

internal sealed class KeyedItemStore
{
    private IDictionary<int, EntryBucket> entries;
    /// <summary>
    /// This is the bucket being filled between BeginEntry and CommitEntry, and it is null
    /// otherwise, so AddPendingItem needs BeginEntry to have been called first.
    /// </summary>
    private EntryBucket currentEntry;
    private int currentKey;
    private int selectedKey = -1;

    internal int GetCurrentKey()
    {
        return this.currentKey;
    }

    internal void SetCurrentKey(int nextIndex)
    {
        this.currentKey = nextIndex;
    }

    internal int GetSelectedKey()
    {
        return this.selectedKey;
    }

    internal void SetSelectedKey(int processingObject)
    {
        this.selectedKey = processingObject;
    }

    internal void ResetSelectedKey()
    {
        this.selectedKey = -1;
    }

    internal void BeginEntry()
    {
        // The bucket records the key as it is now. If the current key changes before CommitEntry,
        // the bucket is filed under the new key while it keeps the old one.
        this.currentEntry = new EntryBucket(this.GetCurrentKey());
    }

    internal void CommitEntry()
    {
        if (this.entries == null)
        {
            this.entries = new Dictionary<int, EntryBucket>();
        }

        // An indexer assignment replaces the old bucket, where Add would throw ArgumentException
        // on a duplicate key.
        if (this.entries.ContainsKey(this.GetCurrentKey()))
        {
            this.entries[this.GetCurrentKey()] = this.currentEntry;
        }
        else
        {
            this.entries.Add(this.GetCurrentKey(), this.currentEntry);
        }

        this.currentEntry = null;
    }

    internal void AddPendingItem(IBinaryRecord graphicsObject)
    {
        this.currentEntry.AddItem(graphicsObject);
    }

    internal IList<IBinaryRecord> GetItems(int index)
    {
        if (this.entries != null && this.entries.ContainsKey(index))
        {
            // Returns the bucket's own list, so changes the caller makes to it appear in the
            // store.
            return this.entries[index].GetItems();
        }

        return null;
    }

    internal void Clear()
    {
        if (this.entries == null)
        {
            return;
        }

        this.entries.Clear();
        // Before the first commit the method returns early, so a pending bucket survives Clear.
        this.currentEntry = null;
    }

    internal void RemoveEmpty()
    {
        if (this.entries == null)
        {
            return;
        }

        // Keys are collected first and removed in a second loop, because removing from a
        // Dictionary while enumerating its keys throws.
        ICollection<int> keys = this.entries.Keys;
        IList<int> emptyObjects = new List<int>(this.entries.Count);
        foreach (int key in keys)
        {
            if (!this.entries[key].IsActive())
            {
                continue;
            }

            emptyObjects.Add(key);
        }

        foreach (int emptyObject in emptyObjects)
        {
            this.entries.Remove(emptyObject);
        }

        if (this.currentEntry != null && this.currentEntry.IsActive())
        {
            this.currentEntry = null;
        }
    }

    internal void Remove(int index)
    {
        if (this.entries != null && this.entries.ContainsKey(index))
        {
            this.entries.Remove(index);
        }

        // The pending bucket is dropped whenever the current key matches, even though it was never
        // committed.
        if (this.currentKey == index)
        {
            this.currentEntry = null;
        }
    }

    internal void SetFlag(int index, bool isClear)
    {
        if (this.entries != null && this.entries.ContainsKey(index))
        {
            this.entries[index].SetActive(isClear);
            return;
        }

        // A key that is not committed but matches the current key changes the pending bucket
        // instead.
        if (this.currentKey == index)
        {
            this.currentEntry.SetActive(false);
        }
    }

    /// <summary>
    /// Holds the record list for one key and an active flag that starts as true.
    /// </summary>
    private sealed class EntryBucket
    {
        private int key;
        private IList<IBinaryRecord> items;
        private bool active = true;

        internal EntryBucket(int index)
        {
            this.SetKey(index);
            this.items = new List<IBinaryRecord>();
        }

        internal int GetKey()
        {
            return this.key;
        }

        internal void SetKey(int index)
        {
            this.key = index;
        }

        internal IList<IBinaryRecord> GetItems()
        {
            return this.items;
        }

        internal void AddItem(IBinaryRecord emfRecord)
        {
            this.items.Add(emfRecord);
        }

        internal bool IsActive()
        {
            return this.active;
        }

        internal void SetActive(bool cleaned)
        {
            this.active = cleaned;
        }
    }
}
