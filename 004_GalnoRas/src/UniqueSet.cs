/*
 * Keeps each distinct item once by storing items as keys of a dictionary whose bool values are
 * never read. Adding, membership, counting, removal and enumeration all go to that dictionary, so
 * equality follows the key type's default comparer.
 */
using System.Collections;
using System.Collections.Generic;

internal sealed class UniqueSet<T> : IEnumerable<T>, IEnumerable
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly Dictionary<T, bool> items = new Dictionary<T, bool>();
    public UniqueSet()
    {
    }
    /// <summary>
    /// Items repeated in the source are skipped, and only the first occurrence is kept. For
    /// example, 1, 2, 1 gives a count of 2. A null item throws from the dictionary.
    /// </summary>
    public UniqueSet(IEnumerable<T> source)
    {
        T item = default(T);
        foreach (T current in source)
        {
            item = current;
            if (this.items.ContainsKey(item))
            {
                continue;
            }
            this.items.Add(item, false);
        }
    }

    /// <summary>
    /// Returns false and leaves the set unchanged when the item is already present; otherwise it
    /// adds the item and returns true.
    /// </summary>
    public bool TryAdd(T item)
    {
        if (this.items.ContainsKey(item))
        {
            return false;
        }
        this.items.Add(item, false);
        return true;
    }
    public void Clear()
    {
        this.items.Clear();
    }
    public bool Contains(T item)
    {
        return this.items.ContainsKey(item);
    }
    public int GetCount()
    {
        return this.items.Count;
    }
    public bool Remove(T item)
    {
        return this.items.Remove(item);
    }
    public IEnumerator<T> GetEnumerator()
    {
        // Enumerates the dictionary's keys, so the order is whatever the dictionary yields and is
        // not a sorted order.
        return this.items.Keys.GetEnumerator();
    }
    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }
}
