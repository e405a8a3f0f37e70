/*
 * Implements a set over a Dictionary whose keys are the items and whose values are unused nulls.
 * Membership, counting, removal and enumeration all go through the dictionary's keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class KeySet2<T> : ICollection<T>, IEnumerable<T>, IEnumerable
{
    readonly Dictionary<T, object> dictionary;

    public KeySet2()
    {
        this.dictionary = new Dictionary<T, object>();
    }

    /// <summary>
    /// A null collection yields an empty set rather than an exception, and duplicates in it
    /// collapse to one item.
    /// </summary>
    public KeySet2(IEnumerable<T> collection) : this()
    {
        if (collection == null)
            return;

        foreach (var item in collection)
        {
            this.Add(item);
        }
    }

    public int Count
    {
        get
        {
            return this.dictionary.Count;
        }
    }

    public bool IsReadOnly
    {
        get
        {
            return false;
        }
    }

    public void Add(T item)
    {
        // Rejects null for reference types and for an empty Nullable. Assigning through the
        // indexer means re-adding an existing item leaves Count unchanged.
        if (!(item is ValueType) && item == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312823934));
        }

        this.dictionary[item] = null;
    }

    public void Clear()
    {
        this.dictionary.Clear();
    }

    public bool Contains(T item)
    {
        return this.dictionary.ContainsKey(item);
    }

    public bool Remove(T item)
    {
        return this.dictionary.Remove(item);
    }

    public void CopyTo(T[] array, int arrayIndex)
    {
        if (array == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312823925));
        }

        if (arrayIndex < 0 || arrayIndex > array.Length)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312823816));
        }

        // When arrayIndex equals array.Length, both checks pass only for an empty set.
        if (array.Length - arrayIndex < this.Count)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312823816));
        }

        this.dictionary.Keys.CopyTo(array, arrayIndex);
    }

    public IEnumerator<T> GetEnumerator()
    {
        // The dictionary's key enumerator is boxed and cast, so iteration follows the dictionary's
        // key order.
        return (IEnumerator<T>)this.dictionary.Keys.GetEnumerator();
    }

    System.Collections.IEnumerator IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    public List<T> ToList()
    {
        return new List<T>(this);
    }

    public KeySet2<T> CreateEmpty()
    {
        return new KeySet2<T>();
    }
}
