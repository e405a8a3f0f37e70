/*
 * Covariant read-only list with a count, an indexer and non-generic enumeration, so a list of a
 * derived type can serve as a list of its base.
 */
using System.Collections;

internal interface IReadableList<out T> : IEnumerable
{
    int Count { get; }

    T this[int index] { get; }
}
