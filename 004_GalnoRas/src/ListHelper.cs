/*
 * Copies and compares generic lists and keeps null as null: a null list clones to null, and two
 * null lists compare equal.
 */
using System;
using System.Collections.Generic;

internal static class ListHelper
{
    public static List<T> CloneList<T>(List<T> list)
    {
        if (list == null)
        {
            return null;
        }

        if (list.Count == 0)
        {
            return new List<T>();
        }

        List<T> result = null;
        // The choice to clone depends on the element type T, not on each item's runtime type. A
        // List<object> of cloneable items is therefore copied shallowly, and null items stay null.
        if (typeof(ICloneable).IsAssignableFrom(typeof(T)))
        {
            result = new List<T>();
            foreach (T item in list)
            {
                result.Add(item == null ? item : (T)((ICloneable)item).Clone());
            }
        }
        else
        {
            result = list.GetRange(0, list.Count);
        }

        return result;
    }

    public static bool ListsEqual<T>(List<T> first, List<T> second)
    {
        if (first == null && second == null)
        {
            return true;
        }

        if (first == null && second != null || first != null && second == null)
        {
            return false;
        }

        if (first.Count != second.Count)
        {
            return false;
        }

        bool equal = true;
        for (int i = 0; i < first.Count; i++)
        {
            // Elements are compared position by position with object.Equals, so [1,2] and [2,1]
            // are unequal.
            equal = object.Equals(first[i], second[i]);
            if (!equal)
            {
                return false;
            }
        }

        return equal;
    }
}
