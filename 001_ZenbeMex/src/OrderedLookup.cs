/*
 * Keeps string-keyed values in a SortedList, so enumeration yields pairs in key order. A
 * Dictionary alongside it maps values back to their keys. The renderer and status are stored at
 * construction.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

using ZenbeMex.XAttr;

internal sealed class OrderedLookup<T0> : IEnumerable<KeyValuePair<string, T0>>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [xzi]
    private readonly ImageRenderer2 renderer;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly JobStatus status;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly SortedList<string, T0> entries = new SortedList<string, T0>();

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Dictionary<T0, string> reverseEntries = new Dictionary<T0, string>();

    internal OrderedLookup(ImageRenderer2 renderer, JobStatus status)
    {
        this.status = status;
        this.renderer = renderer;
    }

    public IEnumerator<KeyValuePair<string, T0>> GetEnumerator()
    {
        return entries.GetEnumerator();
    }

    /// <summary>
    /// Non-generic callers get the same sorted enumerator.
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public int GetCount()
    {
        return entries.Count;
    }
}
