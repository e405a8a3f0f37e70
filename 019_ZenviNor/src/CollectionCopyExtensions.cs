/*
 * Copies a sequence into an existing list from a start index, overwriting slots, and finds an
 * item's first position with the default equality comparer, returning -1 when absent.
 */
using System.Collections.Generic;

internal static class CollectionCopyExtensions
{
    public static void CopyTo(this IEnumerable<int> source, IList<uint> target, int index)
    {
        using (IEnumerator<int> enumerator = source.GetEnumerator())
        {
            // Copying stops at whichever ends first, the target or the source. The list never
            // grows, and leftover source items are skipped.
            while (index < target.Count && enumerator.MoveNext())
            {
                target[index++] = (uint)enumerator.Current;
            }
        }
    }

    public static void CopyTo<T>(this IEnumerable<T> source, IList<T> target, int index)
    {
        using (IEnumerator<T> enumerator = source.GetEnumerator())
        {
            while (index < target.Count && enumerator.MoveNext())
            {
                target[index++] = enumerator.Current;
            }
        }
    }

    public static int IndexOfItem<T>(this IReadOnlyList<T> list, T item)
    {
        EqualityComparer<T> comparer = EqualityComparer<T>.Default;
        for (int count = list.Count, index = 0; index < count; index++)
        {
            if (comparer.Equals(list[index], item))
            {
                return index;
            }
        }
        return -1;
    }
}
