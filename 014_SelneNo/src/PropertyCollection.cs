/*
 * Keeps an ordered list of Node items plus a dictionary from each item's property name to the
 * item, so items can be found by position or by name. The base Collection routes every add,
 * insert, remove, replace and clear through the InsertItem, RemoveItem, SetItem and ClearItems
 * overrides, which update the dictionary alongside the list. The dictionary uses ordinal
 * comparison and is created lazily; lookups treat a missing dictionary as empty. Every item must
 * implement IChildNode, since keys are read through that cast.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

internal sealed class PropertyCollection : Collection<Node>
{
    /// <summary>
    /// Ordinal comparison makes keys case-sensitive and culture-independent; the same comparer
    /// decides in ChangeItemKey and SetItem whether a key has changed.
    /// </summary>
    private static readonly IEqualityComparer<string> keyComparer = StringComparer.Ordinal;

    private Dictionary<string, Node> itemsByKey;

    public PropertyCollection() : base(new List<Node>())
    {
    }

    private void AddKey(string key, Node item)
    {
        EnsureDictionary();
        // Indexer assignment overwrites, so when two items share a name the later one wins in the
        // dictionary while both stay in the list; a null key throws ArgumentNullException here.
        itemsByKey[key] = item;
    }

    /// <summary>
    /// Throws ArgumentException unless an item with the item's current key is mapped; the new key
    /// is added before the old one is removed, and the list itself is not touched.
    /// </summary>
    protected void ChangeItemKey(Node item, string newKey)
    {
        if (!ContainsItem(item))
        {
            throw new ArgumentException(StringTable.GetString(1523571701));
        }

        var oldKey = GetKeyForItem(item);
        if (!keyComparer.Equals(oldKey, newKey))
        {
            if (newKey != null)
            {
                AddKey(newKey, item);
            }

            if (oldKey != null)
            {
                RemoveFromDictionary(oldKey);
            }
        }
    }

    protected override void ClearItems()
    {
        base.ClearItems();
        itemsByKey?.Clear();
    }

    public bool ContainsKey(string key)
    {
        if (key == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1523571636));
        }

        // With no dictionary yet, the answer is false.
        return itemsByKey?.ContainsKey(key) ?? false;
    }

    private bool ContainsItem(Node item)
    {
        if (itemsByKey == null)
        {
            return false;
        }

        string key = GetKeyForItem(item);
        // Only the key is checked, so this is true for any item whose name is mapped, not just
        // this instance.
        return itemsByKey.TryGetValue(key, out _);
    }

    private void EnsureDictionary()
    {
        if (itemsByKey == null)
        {
            itemsByKey = new Dictionary<string, Node>(keyComparer);
        }
    }

    private string GetKeyForItem(Node item)
    {
        return ((IChildNode)item).PropertyName();
    }

    protected override void InsertItem(int index, Node item)
    {
        // The key is added before the list insert, so if reading the key or adding it throws, the
        // list is left unchanged.
        AddKey(GetKeyForItem(item), item);
        base.InsertItem(index, item);
    }

    public bool RemoveKey(string key)
    {
        if (key == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1523571641));
        }

        // Finds the mapped item and removes it through Collection.Remove, which calls RemoveItem
        // and so also drops the dictionary entry; false when the key is absent or no dictionary
        // exists.
        return itemsByKey != null && itemsByKey.TryGetValue(key, out var item) && Remove(item);
    }

    protected override void RemoveItem(int index)
    {
        // The key is read from the item still at index, before base.RemoveItem takes it out.
        string key = GetKeyForItem(Items[index]);
        RemoveFromDictionary(key);
        base.RemoveItem(index);
    }

    private void RemoveFromDictionary(string key)
    {
        itemsByKey?.Remove(key);
    }

    protected override void SetItem(int index, Node item)
    {
        string newKey = GetKeyForItem(item);
        string oldKey = GetKeyForItem(Items[index]);
        // Same name: only the dictionary entry is pointed at the new item. Different name: the new
        // name is mapped first and the old one dropped after.
        if (keyComparer.Equals(oldKey, newKey))
        {
            if (itemsByKey != null)
            {
                itemsByKey[newKey] = item;
            }
        }
        else
        {
            AddKey(newKey, item);
            if (oldKey != null)
            {
                RemoveFromDictionary(oldKey);
            }
        }

        base.SetItem(index, item);
    }

    public Node this[string key]
    {
        get
        {
            if (key == null)
            {
                throw new ArgumentNullException(StringTable.GetString(1523571618));
            }

            if (itemsByKey != null)
            {
                return itemsByKey[key];
            }

            // With no dictionary, every key is missing; with one, a missing key also throws
            // KeyNotFoundException from the dictionary indexer.
            throw new KeyNotFoundException();
        }
    }

    public bool TryGetItem(string key, [NotNullWhen(true)] out Node item)
    {
        if (itemsByKey == null)
        {
            item = null;
            return false;
        }

        return itemsByKey.TryGetValue(key, out item);
    }

    /// <summary>
    /// These create the dictionary if needed and return its live key and value collections, which
    /// follow dictionary order rather than list order.
    /// </summary>
    public ICollection<string> GetKeys()
    {
        EnsureDictionary();
        return itemsByKey.Keys;
    }

    public ICollection<Node> GetValues()
    {
        EnsureDictionary();
        return itemsByKey.Values;
    }

    public int IndexOfItem(Node item)
    {
        // The cast holds because the constructor passes a List<Node> as the backing list.
        return ConstructorLookup.IndexOfReference((List<Node>)Items, item);
    }

    /// <summary>
    /// Compares by name and value only, ignoring list order: a missing dictionary counts as empty,
    /// counts must match, each name must exist in the other collection, two null values match, and
    /// non-null values are compared with ainq.
    /// </summary>
    public bool ContentEquals(PropertyCollection other)
    {
        if (this == other)
        {
            return true;
        }

        var ownItems = itemsByKey;
        var otherItems = other.itemsByKey;
        if (ownItems == null && otherItems == null)
        {
            return true;
        }

        if (ownItems == null)
        {
            return otherItems.Count == 0;
        }

        if (otherItems == null)
        {
            return ownItems.Count == 0;
        }

        if (ownItems.Count != otherItems.Count)
        {
            return false;
        }

        using (var enumerator = ownItems.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                var current = enumerator.Current;
                if (!otherItems.TryGetValue(current.Key, out var value))
                {
                    return false;
                }

                var ownProperty = (IChildNode)current.Value;
                var otherProperty = (IChildNode)value;
                if (ownProperty.Value() == null)
                {
                    if (otherProperty.Value() != null)
                    {
                        return false;
                    }

                    continue;
                }

                if (!ownProperty.Value().ainq(otherProperty.Value()))
                {
                    return false;
                }
            }
        }

        return true;
    }
}
