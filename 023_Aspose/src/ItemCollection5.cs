/*
 * Wraps a List of Record4 as an editable IList, and each member forwards to the inner list. It
 * adds two range removals and element-wise equality. Two collections are Equals when they have the
 * same runtime type and the same count, and each pair of items at the same index is Equals.
 * GetHashCode folds the item hashes in the same order, so collections that are equal hash alike.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class ItemCollection5 : IList<Record4>
{
    private List<Record4> items = new List<Record4>();
    public ItemCollection5()
    {
    }
    public int IndexOf(Record4 item)
    {
        return items.IndexOf(item);
    }
    public void Insert(int index, Record4 item)
    {
        items.Insert(index, item);
    }
    public void RemoveAt(int index)
    {
        items.RemoveAt(index);
    }
    public Record4 this[int index]
    {
        get {
            return items[index];
        }
        set {
            items[index] = value;
        }
    }
    public void Add(Record4 item)
    {
        items.Add(item);
    }
    public void Clear()
    {
        items.Clear();
    }
    public bool Contains(Record4 item)
    {
        return items.Contains(item);
    }
    public void CopyTo(Record4[] array, int arrayIndex)
    {
        items.CopyTo(array, arrayIndex);
    }
    public bool Remove(Record4 item)
    {
        return items.Remove(item);
    }
    /// <summary>
    /// Takes a start index and a count, unlike RemoveRangeTo, which takes an end index.
    /// </summary>
    public void RemoveCount(int index, int count)
    {
        items.RemoveRange(index, count);
    }
    /// <summary>
    /// Removes the half-open range from start up to end: start 2, end 5 removes indexes 2, 3 and 4.
    /// If end is less than start, the count is negative and RemoveRange throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public void RemoveRangeTo(int start, int end)
    {
        items.RemoveRange(start, end - start);
    }
    public int Count
    {
        get {
            return items.Count;
        }
    }
    public bool IsReadOnly
    {
        get {
            return false;
        }
    }
    public IEnumerator<Record4> GetEnumerator()
    {
        return items.GetEnumerator();
    }
    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
    protected bool ContentEquals(ItemCollection5 other)
    {
        if (other == null)
        {
            return false;
        }
        if (Count != other.Count)
        {
            return false;
        }
        // The comparison is positional, so the same items in a different order are not equal.
        for (int i = 0; i < Count; i++)
        {
            if (!this[i].Equals((object) other[i]))
            {
                return false;
            }
        }
        return true;
    }
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if ((object) this == obj)
        {
            return true;
        }
        if (obj.GetType() != GetType())
        {
            return false;
        }
        return ContentEquals((ItemCollection5) obj);
    }
    /// <summary>
    /// The hash is built from the items in order, so two collections that are Equals hash alike.
    /// </summary>
    public override int GetHashCode()
    {
        if (items == null)
        {
            return 0;
        }
        int hash = 0;
        foreach (Record4 item in items)
        {
            // Multiplying by 397 before each XOR makes the hash depend on position, and null items
            // count as 0. unchecked lets the product wrap rather than throw in a checked context.
            hash = unchecked(hash * 397 ^ (item != null ? item.GetHashCode() : 0));
        }
        return hash;
    }
}
