/*
 * Holds string-keyed values in a SortedList, so enumeration yields pairs in key order, next to a
 * reverse dictionary from value to name. The renderer and paper size group are only stored by the
 * constructor, and GetCount reports the size of the sorted list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class NamedCollection<TValue> : IEnumerable<KeyValuePair<string, TValue>>
{
    internal NamedCollection(
        SvgRenderer3 renderer,
        PaperSizeGroup sizeGroup)
    {
        this.sizeGroup = sizeGroup;
        this.renderer = renderer;
    }

    public IEnumerator<KeyValuePair<string, TValue>> GetEnumerator()
    {
        return dictionary.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public int GetCount()
    {
        return dictionary.Count;
    }

    /// <summary>
    /// Sorted with the default string comparer, which fixes the order in which GetEnumerator yields
    /// pairs.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    readonly SortedList<string, TValue> dictionary =
        new SortedList<string, TValue>();

    /// <summary>
    /// Maps each value back to its name; as Dictionary keys, values must be non-null and distinct.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    readonly Dictionary<TValue, string> reversedDictionary =
        new Dictionary<TValue, string>();

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    readonly PaperSizeGroup sizeGroup;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [Index]
    readonly SvgRenderer3 renderer;
}
