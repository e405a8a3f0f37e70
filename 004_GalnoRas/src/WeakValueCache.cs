/*
 * Links values to objects by reference without keeping those objects alive: each entry holds a
 * weak reference to its key and a strong reference to its value. Lookups and stores both scan the
 * list under one lock and remove entries whose key has been collected. When a lookup leaves the
 * list empty, the list itself is released.
 */
using System;
using System.Collections.Generic;
#pragma warning disable
static class WeakValueCache
{
    #region Private methods

    #region Weak Reference cache implementation

    static volatile List<WeakValueCache.WeakEntry> entries;
    static readonly Object syncRoot = new Object();

    internal static object FindValue(object option)
    {
        // This unlocked check lets a lookup return at once when no list exists; the field is
        // volatile, so the read sees the latest assignment.
        if (entries == null)
            return null;
        lock (syncRoot)
        {
            // The field is read again under the lock because another thread may have released the
            // list after the check above.
            List<WeakValueCache.WeakEntry> items = entries;
            Object result = items == null ? null : Lookup(items, option, null);
            if (items != null && items.Count == 0)
                entries = null;
            return result;
        }
    }

    internal static void StoreValue(Object option, Object value)
    {
        lock (syncRoot)
        {
            List<WeakValueCache.WeakEntry> items = entries;
            if (items == null)
                entries = items = new List<WeakValueCache.WeakEntry>();
            // A non-null value overwrites the value of an existing entry for the same key. A new
            // entry is added only when no match is found or the match holds null.
            Object found = Lookup(items, option, value);
            if (found == null)
                items.Add(new WeakValueCache.WeakEntry(option, value));
        }
    }

    static Object Lookup(List<WeakValueCache.WeakEntry> items, Object option, Object value)
    {
        Object result = null;
        // The loop runs backwards so that RemoveAt does not skip the next entry. Keys match by
        // reference only. If several entries share a key, all of them are updated, and the one
        // nearest the front of the list decides the result.
        for(Int32 i=items.Count-1;i>=0;i--)
        {
            WeakValueCache.WeakEntry item = items[i];
            Object target = item.target.Target;
            if (target == null)
                items.RemoveAt(i);
            else if (target==option)
            {
                if (value != null)
                    item.value = value;
                result = item.value;
            }
        }
        return result;
    }

    sealed class WeakEntry
    {
        internal readonly System.WeakReference target;
        internal Object value;

        internal WeakEntry(Object target, Object value)
        {
            this.target = new System.WeakReference(target);
            this.value = value;
        }
    }

    #endregion

    #endregion
}
