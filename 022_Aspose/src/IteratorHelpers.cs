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
            // An item that is not a T comes out as null rather than being skipped, so the output
            // has as many items as the source.
            yield return item as T;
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
