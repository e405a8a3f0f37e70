/*
 * Static list helpers: an in-place shuffle, a sorted copy built with KeySortedEnumerable using an
 * identity key, an array conversion that reuses existing arrays, and concatenation of two arrays
 * into a new list.
 */
using System;
using System.Collections.Generic;

[SingleUse]
internal static class CollectionExtensions
{
    [SingleUse]
    public static void Shuffle<T>(IList<T> list)
    {
        Random random = NativeHelpers.GetRandom();
        int count = list.Count;
        // Fisher–Yates from the end. random.Next(count--) picks from 0..count-1 before the
        // decrement, then that slot is swapped with the last unshuffled slot. For example, count 5
        // picks an index in 0..4 and swaps it with slot 4.
        while (count > 1)
        {
            int index = random.Next(count--);
            T item = list[count];
            list[count] = list[index];
            list[index] = item;
        }
    }

    public static List<T> ToSortedList<T>(IList<T> list, IComparer<T> comparer)
    {
        if (list == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1523011709));
        }

        // The identity selector makes the comparer compare the items themselves.
        Selector<T, T> selector = item => item;
        return new List<T>(new KeySortedEnumerable<T, T>(list, selector, comparer));
    }

    [SingleUse]
    internal static T[] AsArray<T>(ICollection<T> collection)
    {
        // An input that is already an array is returned as is, so changes to the result also
        // change the input.
        T[] array = collection as T[];
        if (array != null)
        {
            return array;
        }

        T[] result = new T[collection.Count];
        collection.CopyTo(result, 0);
        return result;
    }

    [SingleUse]
    internal static List<T> Concat<T>(T[] first, T[] second)
    {
        // Capacity is preset to the combined length, so the two AddRange calls do not reallocate.
        List<T> result = new List<T>(first.Length + second.Length);
        result.AddRange(first);
        result.AddRange(second);
        return result;
    }
}
