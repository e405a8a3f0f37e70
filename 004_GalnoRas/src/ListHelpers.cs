using System;
using System.Collections.Generic;

/// <summary>
/// Provides a set of static helper methods for lists.
/// </summary>
internal static class ListHelpers
{

    /// <summary>
    /// Passes the list and the index to the list utilities.
    /// </summary>
    /// <typeparam name="T">The type of the list.</typeparam>
    /// <param name="that">The list.</param>
    /// <param name="index">The index.</param>
    static public void RemoveItemAt<T>(List<T> that, int index)
    {
        ListUtilities.EnsureCapacity<T>(that, index);
    }

    /// <summary>
    /// Appends a range of items.
    /// </summary>
    /// <typeparam name="T">The type of the list.</typeparam>
    /// <param name="that">The list.</param>
    /// <param name="other">The list with the items to append.</param>
    static public void AppendList<T>(List<T> that, List<T> other)
    {
        that.AddRange(other);
    }

    /// <summary>
    /// Determines if the lists are equal.
    /// </summary>
    /// <typeparam name="T">The type of the list.</typeparam>
    /// <param name="that">The comparer.</param>
    /// <param name="other">The list to compare against.</param>
    /// <returns>true if the lists are equal; otherwise false.</returns>
    static public Boolean AreListsEqual<T>(IList<T> that, IList<T> other)
    {
        // Lists of different lengths are unequal without any element being compared.
        if (that.Count != other.Count)
        {
            return false;
        }

        var result = true;

        for (var i = 0; i < that.Count; i++)
        {
            // Order matters. Items are compared by index with static object.Equals, so two null
            // entries match.
            result &= Equals(that[i], other[i]);

            // Stops at the first mismatch, so later elements are not compared.
            if (!result)
            {
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// Reverses the list without destroying the lists elements.
    /// </summary>
    /// <typeparam name="T">The type of the list.</typeparam>
    /// <param name="that">The list to reverse.</param>
    /// <returns>The reversed list.</returns>
    static public List<T> ReverseToList<T>(IEnumerable<T> that)
    {
        // Works on a copy, so the source sequence keeps its order.
        var reversed = new List<T>(that);
        reversed.Reverse();
        return reversed;
    }

    /// <summary>
    /// Creates a list with repeated elements.
    /// </summary>
    /// <typeparam name="T">The type of the list.</typeparam>
    /// <param name="element">The element to repeat.</param>
    /// <param name="times">The number of times.</param>
    /// <returns>The resulting list.</returns>
    static public List<T> Repeat<T>(T element, int times)
    {
        var list = new List<T>();

        // A zero or negative count gives an empty list. For reference types every entry is the
        // same instance.
        for (var i = 0; i < times; i++)
        {
            list.Add(element);
        }

        return list;
    }

    /// <summary>
    /// Sorts the list of strings.
    /// </summary>
    /// <param name="that">The list to sort.</param>
    static public void PruneStrings(List<String> that)
    {
        ListUtilities.SortStrings(that);
    }

}
