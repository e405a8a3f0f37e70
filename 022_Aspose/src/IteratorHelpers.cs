/*
 * Lazy sequence helpers that do nothing until the result is enumerated.
 */
using System.Collections;
using System.Collections.Generic;

[Marker]
internal static class IteratorHelpers
{
    public static IEnumerable<T> FilterByType<T>(IEnumerable source) where T : class
    {
        foreach (var item in source)
        {
            // An item that is not a T is skipped, so the output holds only the items that are a T.
            var typed = item as T;
            if (typed != null)
            {
                yield return typed;
            }
        }
    }

    public static IEnumerable<T> Filter<T>(this IEnumerable<T> source, Converter2<T, bool> predicate)
    {
        foreach (var item in source)
        {
            // The predicate is called once for each item as enumeration reaches it, so it runs
            // again on every new enumeration.
            if (predicate.Invoke(item))
            {
                yield return item;
            }
        }
    }
}
