using System;
using System.Collections;

/// <summary>
/// A class for holding and manipulating a set of objects, accessed by
/// an integer index.
/// </summary>
internal sealed class HandleTable
{
    private readonly Hashtable _hashtable = new Hashtable();
    private readonly bool _shrinkable;
    private int _highwatermark = 0;

    internal HandleTable(bool shrinkable)
    {
        _shrinkable = shrinkable;
    }

    internal IItemProvider this[int index]
    {
        get { return ((IItemProvider) _hashtable[index]); }
    }

    /// <summary>
    /// Adds the given item to the table.
    /// </summary>
    /// <param name="item">The item to insert.</param>
    internal void Register(IItemProvider item)
    {
        int newValue;
        if (_shrinkable)
        {
            // Shrinkable mode gives fresh indices with the top bit set while the table holds 20 or
            // fewer entries. For example, the third such item gets 2 | int.MinValue = -2147483646.
            // Past that limit, the item's own index is used as the key.
            if (_hashtable.Count <= 19)
            {
                newValue = _highwatermark++;
                // mark the index as in use and assign it to the item
                newValue |= int.MinValue;
                item.SetIndex(newValue);
            }
            else
            {
                newValue = item.GetIndex();
            }
        }
        else
        {
            if (!_hashtable.ContainsValue(null))
            {
                newValue = _highwatermark++;
            }
            else
            {
                newValue = FindFreeIndex();
            }
        }
        this._hashtable[newValue] = item;
    }


    /// <summary>
    /// Removes the item at the given index.  This frees the index for re-use.
    /// </summary>
    /// <param name="index">The index of the item to remove from the list.</param>
    internal void Unregister(int index)
    {
        if (_shrinkable)
        {
            // Keys with the top bit set are left in place, so removal here affects only other
            // keys.
            if ((index & 0x80000000) == 0x80000000) return;
            _hashtable.Remove(index);
        }
        else
        {
            // Non-shrinkable removal keeps the key with a null value. That null is how
            // FindFreeIndex finds a reusable slot.
            _hashtable[index] = null;
        }
    }

    private int FindFreeIndex()
    {
        // Only keys 0 to Count-1 are scanned. A missing key throws, and a table with no null slot
        // also throws.
        for (int i = 0; i < _hashtable.Count; i++)
        {
            if (!_hashtable.ContainsKey(i))
            {
                throw new InvalidOperationException(StringDecoder.DecodeString(312832588));
            }
            if (_hashtable[i] == null)
            {
                return i;
            }
        }
        throw new InvalidOperationException(StringDecoder.DecodeString(312832618));
    }
}
