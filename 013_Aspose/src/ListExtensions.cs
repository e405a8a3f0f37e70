/*
 * List helpers: an in-place shuffle, sorting into a new list through OrderedSequence, array
 * conversion and concatenation.
 */
using System;
using System.Collections.Generic;

[MarkerAttribute2]
internal static class ListExtensions
{
    [MarkerAttribute2]
    public static void Shuffle<T>(IList<T> list)
    {
        Random random = BinaryHelpers.GetSharedRandom();
        int count = list.Count;
        // Fisher-Yates from the end: Next(count--) draws from the unshuffled prefix 0..count-1,
        // and that item swaps into the prefix's last slot, now list[count]. E.g. three items: draw
        // 0..2 into slot 2, then 0..1 into slot 1.
        while (count > 1)
        {
            int index = random.Next(count--);
            T item = list[count];
            list[count] = list[index];
            list[index] = item;
        }
    }

    public static List<T> SortedWith<T>(IList<T> list, Comparison<T> comparison)
    {
        // A null comparison is rejected here, before the list itself is checked.
        if (comparison == null)
        {
            throw new ArgumentNullException(StringTable.Get(2013284171));
        }
        return SortedWithComparer(list, new ComparisonComparer<T>(comparison));
    }

    public static List<T> Sorted<T>(IList<T> list)
    {
        return SortedWithComparer(list, Comparer<T>.Default);
    }

    public static List<T> SortedWithComparer<T>(IList<T> list, IComparer<T> comparer)
    {
        if (list == null)
        {
            throw new ArgumentNullException(StringTable.Get(2013284158));
        }
        return new List<T>(new OrderedSequence<T, T>(list, item => item, comparer));
    }

    [MarkerAttribute2]
    internal static T[] ToArrayFast<T>(ICollection<T> collection)
    {
        // An array input is returned as the same instance, so writes to the result change the
        // input.
        T[] array = collection as T[];
        if (array != null)
        {
            return array;
        }
        T[] result = new T[collection.Count];
        collection.CopyTo(result, 0);
        return result;
    }

    [MarkerAttribute2]
    internal static List<T> Concat<T>(T[] first, T[] second)
    {
        List<T> result = new List<T>(first.Length + second.Length);
        result.AddRange(first);
        result.AddRange(second);
        return result;
    }
}
