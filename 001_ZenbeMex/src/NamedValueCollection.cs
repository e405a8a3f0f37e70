/*
 * Wraps a SortedList keyed by name, so enumeration yields pairs in ascending key order under the
 * default string comparer. A reverse dictionary from value to name sits alongside, and the
 * constructor only records the source and slot kind.
 */
using ZenbeMex.XAttr;
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Wrapper around a sorted list, used to keep elements in order.
/// </summary>
/// <typeparam name="T">Any type</typeparam>
internal sealed class NamedValueCollection<T> : IEnumerable<KeyValuePair<string, T>>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly SlotKind2 mKind;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [LinkAttribute]
    private readonly DocumentSource3 mSource;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly SortedList<string, T> mList = new SortedList<string, T>();
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Dictionary<T, string> mKeys = new Dictionary<T, string>();

    internal NamedValueCollection(DocumentSource3 source, SlotKind2 kind)
    {
        mKind = kind;
        mSource = source;
    }

    public IEnumerator<KeyValuePair<string, T>> GetEnumerator()
    {
        return mList.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    /// <summary>
    /// Counts only the entries of the sorted list; mKeys is not consulted.
    /// </summary>
    public int Count()
    {
        return mList.Count;
    }
}
