/*
 * Provides small enumeration utilities: resetting an enumerator in place, an empty enumerator, and
 * turning a sequence into an array plus its element count. ToArrayWithCount copies an
 * ICollection<T> in one step and grows a buffer for any other sequence, so the returned array can
 * be longer than count.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal static class EnumerableHelpers
{
    /// <summary>
    /// Taking the enumerator by ref makes a struct enumerator reset in the caller's variable, not
    /// in a copy.
    /// </summary>
    internal static void ResetEnumerator<T>(ref T enumerator) where T : IEnumerator => enumerator.Reset();

    internal static IEnumerator<T> EmptyEnumerator<T>() => ((IEnumerable<T>)Array.Empty<T>()).GetEnumerator();

    internal static T[] ToArrayWithCount<T>(IEnumerable<T> source, out int count)
    {
        if (source is ICollection<T> objs)
        {
            int collectionCount = objs.Count;
            // An empty collection falls through to the empty-array return with count 0.
            if (collectionCount != 0)
            {
                T[] array = new T[collectionCount];
                objs.CopyTo(array, 0);
                count = collectionCount;
                return array;
            }
        }
        else
        {
            IEnumerator<T> enumerator = source.GetEnumerator();
            try
            {
                if (enumerator.MoveNext())
                {
                    T[] array = new T[4];
                    array[0] = enumerator.Current;
                    int index = 1;
                    while (enumerator.MoveNext())
                    {
                        if (index == array.Length)
                        {
                            // Capacity doubles: 4, 8, 16 and so on. The uint cast also turns an
                            // overflowed negative doubling into a large value. Past 2147483591 the
                            // capacity is clamped to that value, or to index + 1 once index has
                            // reached it.
                            int length = index << 1;
                            if ((uint)length > 2147483591U)
                                length = 2147483591 <= index ? index + 1 : 2147483591;
                            Array.Resize<T>(ref array, length);
                        }
                        array[index++] = enumerator.Current;
                    }
                    count = index;
                    return array;
                }
            }
            finally
            {
                enumerator?.Dispose();
            }
        }
        count = 0;
        return Array.Empty<T>();
    }
}
