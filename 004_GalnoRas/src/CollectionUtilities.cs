/*
 * Static helpers for the non-generic collection interfaces. They append items, check element
 * types, wrap lists and dictionaries in the wrapper classes, and build a bracketed text form of a
 * sequence.
 */
using System;
using System.Collections;
using System.Text;

internal sealed class CollectionUtilities
{
    public static void AddRange(IList list, ICollection items)
    {
        foreach (object item in items)
            list.Add(item);
    }

    /// <summary>
    /// Returns true for an empty sequence. A null element fails IsInstanceOfType, so it makes the
    /// result false.
    /// </summary>
    public static bool AllAreOfType(IEnumerable items, Type type)
    {
        foreach (object obj in items)
        {
            if (!type.IsInstanceOfType(obj))
                return false;
        }
        return true;
    }

    public static IDictionary AsReadOnlyDictionary(IDictionary dictionary)
    {
        return new DictionaryWrapper(dictionary);
    }

    public static IList AsReadOnlyList(IList list)
    {
        return new ListWrapper(list);
    }

    public static IItemCollection2 AsReadOnlyWrapper(IItemCollection2 collection)
    {
        return new CollectionAdapter(collection);
    }

    /// <summary>
    /// Joins the items as "[a, b]", for example 1, 2, 3 gives "[1, 2, 3]" and an empty sequence
    /// gives "[]". A null element throws at ToString.
    /// </summary>
    public static string FormatList(IEnumerable items)
    {
        var stringBuilder = new StringBuilder("[");

        IEnumerator enumerator = items.GetEnumerator();

        // The first item is written before the loop so that ", " goes only between items and never
        // before the first one.
        if (enumerator.MoveNext())
        {
            stringBuilder.Append(enumerator.Current.ToString());

            while (enumerator.MoveNext())
            {
                stringBuilder.Append(", ");
                stringBuilder.Append(enumerator.Current.ToString());
            }
        }

        stringBuilder.Append(']');

        return stringBuilder.ToString();
    }
}
