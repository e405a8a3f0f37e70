/// <summary>
/// Wraps a List of ShallowCopyable items, forwards each IList member to it, and adds range removal
/// plus value equality. Two lists are equal when they have the same runtime type, the same count,
/// and pairwise equal items in the same order. The hash mixes item hashes in that order, so it
/// agrees with this equality whenever the items' own hashes agree with their Equals.
/// </summary>
internal sealed class EntryList : System.Collections.Generic.IList<ShallowCopyable>, System.Collections.Generic.ICollection<ShallowCopyable>, System.Collections.Generic.IEnumerable<ShallowCopyable>, System.Collections.IEnumerable
{
    private System.Collections.Generic.List<ShallowCopyable> items = new System.Collections.Generic.List<ShallowCopyable>();

    public EntryList()
    {
    }

    public int IndexOf(ShallowCopyable item)
    {
        return items.IndexOf(item);
    }

    public void Insert(int index, ShallowCopyable item)
    {
        items.Insert(index, item);
    }

    public void RemoveAt(int index)
    {
        items.RemoveAt(index);
    }

    public ShallowCopyable this[int index]
    {
        get
        {
            return items[index];
        }
        set
        {
            items[index] = value;
        }
    }

    public void Add(ShallowCopyable item)
    {
        items.Add(item);
    }

    public void Clear()
    {
        items.Clear();
    }

    public bool Contains(ShallowCopyable item)
    {
        return items.Contains(item);
    }

    public void CopyTo(ShallowCopyable[] array, int arrayIndex)
    {
        items.CopyTo(array, arrayIndex);
    }

    public bool Remove(ShallowCopyable item)
    {
        return items.Remove(item);
    }

    public void RemoveRange(int index, int count)
    {
        items.RemoveRange(index, count);
    }

    /// <summary>
    /// The end index is exclusive, so RemoveBetween(2, 5) removes the items at 2, 3 and 4. An end
    /// before the start gives a negative count, which List.RemoveRange rejects.
    /// </summary>
    public void RemoveBetween(int startIndex, int endIndex)
    {
        items.RemoveRange(startIndex, endIndex - startIndex);
    }

    public int Count
    {
        get
        {
            return items.Count;
        }
    }

    public bool IsReadOnly
    {
        get
        {
            return false;
        }
    }

    public System.Collections.Generic.IEnumerator<ShallowCopyable> GetEnumerator()
    {
        return items.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    protected bool ItemsEqual(EntryList other)
    {
        if (other == null)
        {
            return false;
        }
        if (Count != other.Count)
        {
            return false;
        }
        for (int index = 0; index < Count; index++)
        {
            // Calls the left item's Equals, so each comparison follows that item's own override.
            if (!this[index].Equals(other[index]))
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
        if (object.ReferenceEquals(this, obj))
        {
            return true;
        }
        // Requires the exact runtime type; being assignable is not enough.
        if (obj.GetType() != GetType())
        {
            return false;
        }
        return ItemsEqual((EntryList)obj);
    }

    public override int GetHashCode()
    {
        if (items == null)
        {
            return 0;
        }
        unchecked
        {
            // For example, hashes 1 then 2 give (17*31+1)*31+2 = 16370, and swapping them gives a
            // different value. Null items add 0, and unchecked lets the product wrap instead of
            // throwing.
            int hash = 17;
            foreach (ShallowCopyable item in items)
            {
                hash = hash * 31 + (item == null ? 0 : item.GetHashCode());
            }
            return hash;
        }
    }
}
