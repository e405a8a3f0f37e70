/*
 * Keeps a sorted copy of a list of names, so two lists built from the same names in any order
 * compare equal element by element. All comparisons use ordinal, case-sensitive string comparison.
 */
using System;
using System.Collections.Generic;

internal sealed class OrderedNameList
{
    private readonly string[] _items;

    public OrderedNameList(List<string> values)
    {
        _items = values.ToArray();
        Array.Sort(_items, StringComparer.Ordinal);
    }

    public string[] GetNames()
    {
        // Callers get the internal sorted array itself, not a copy.
        return this._items;
    }

    public int IndexOf(string item)
    {
        // A linear scan over the sorted array, so with duplicates the first matching position is
        // returned, and -1 when the name is absent.
        for (int i = 0; i < _items.Length; i++)
        {
            if (String.CompareOrdinal(_items[i], item) == 0)
            {
                return i;
            }
            continue;
        }
        return -1;
    }

    public bool ContentEquals(OrderedNameList other)
    {
        if (_items.Length != other._items.Length)
            return false;
        for (int i = 0; i < _items.Length; i++)
        {
            if (String.CompareOrdinal(_items[i], other._items[i]) != 0)
            {
                return false;
            }
            continue;
        }
        return true;
    }

    public override bool Equals(object other)
    {
        if (!(other is OrderedNameList))
            return false;

        return ContentEquals((OrderedNameList)other);
    }

    public override int GetHashCode()
    {
        int hashCode = 0;
        for (int i = 0; i < _items.Length; i++)
        {
            // XOR makes the hash independent of order, and equal strings cancel: the names a, a
            // hash to 0.
            hashCode ^= _items[i].GetHashCode();
        }
        return hashCode;
    }

    public static bool Contains(string[] data, string item)
    {
        for (int i = 0; i < data.Length; i++)
        {
            if (String.CompareOrdinal(data[i], item) == 0)
            {
                return true;
            }
            continue;
        }
        return false;
    }
}
