/*
 * Keeps a set of distinct objects as the keys of a dictionary whose values are all null. Adding
 * stores the item as a key, so adding it again only rewrites the same entry. Counting, membership
 * tests, copying and enumeration all go through the dictionary or its Keys collection.
 */
using System;
using System.Collections;

/// <summary>
/// A set of objects backed by a hash table.
/// </summary>
internal sealed class ObjectSet : IItemCollection2, ICollection
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly IDictionary m_dictionary = EnvironmentHelpers.NewHashtable();

    public ObjectSet()
    {
    }

    public ObjectSet(IEnumerable collection)
    {
        foreach (object item in collection)
        {
            AddItem(item);
        }
    }

    public void AddItem(object item)
    {
        // Assignment through the indexer replaces the existing entry instead of adding another,
        // which keeps items unique.
        m_dictionary[item] = null;
    }
    public void AddItems(IEnumerable collection)
    {
        foreach (object item in collection)
        {
            AddItem(item);
        }
    }

    public void ClearItems()
    {
        m_dictionary.Clear();
    }

    public bool ContainsItem(object value)
    {
        return m_dictionary.Contains(value);
    }

    public void CopyTo(Array array, int index)
    {
        // Only keys are copied, in the dictionary's own key order.
        m_dictionary.Keys.CopyTo(array, index);
    }

    public int Count
    {
        get { return m_dictionary.Count; }
    }

    public IEnumerator GetEnumerator()
    {
        // Enumerates the stored keys.
        return m_dictionary.Keys.GetEnumerator();
    }

    public bool IsReadOnly()
    {
        return m_dictionary.IsReadOnly;
    }

    public bool IsEmpty()
    {
        return m_dictionary.Count == 0;
    }

    public bool IsFixedSize()
    {
        return m_dictionary.IsReadOnly;
    }

    public bool IsSynchronized
    {
        get { return m_dictionary.IsSynchronized; }
    }

    public void RemoveItem(object item)
    {
        m_dictionary.Remove(item);
    }

    public void RemoveItems(IEnumerable collection)
    {
        foreach (object item in collection)
        {
            RemoveItem(item);
        }
    }

    public object SyncRoot
    {
        get { return m_dictionary.SyncRoot; }
    }
}
