/*
 * Base class for an index that groups items under rectangle keys. Query returns the items stored
 * under a rectangle exactly equal to the one asked for, not under overlapping ones. Derived
 * classes fill the dictionary through Populate and AddToIndex, and they can swap the whole
 * dictionary with SetIndex.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

internal abstract class SpatialIndex<T> : IReadOnlyProvider<T>
{
    private Dictionary<RectangleF, List<T>> dictionary;

    protected abstract void Populate(IEnumerable<T> items, IEnumerable<RectangleF> bounds);

    protected SpatialIndex()
    {
        SetIndex(new Dictionary<RectangleF, List<T>>());
    }

    protected Dictionary<RectangleF, List<T>> GetIndex()
    {
        return dictionary;
    }

    protected void SetIndex(Dictionary<RectangleF, List<T>> index)
    {
        dictionary = index;
    }

    public IReadOnlyCollection<T> Query(RectangleF bounds)
    {
        return QueryIndex(GetIndex(), bounds);
    }

    protected IReadOnlyCollection<T> QueryIndex(Dictionary<RectangleF, List<T>> index, RectangleF bounds)
    {
        if (index == null)
            throw new ArgumentNullException("dicts");
        // A missing key returns a new empty list. A found key returns the stored list itself,
        // typed as read-only.
        return index.ContainsKey(bounds) ? index[bounds] : new List<T>();
    }

    /// <summary>
    /// The first item for a rectangle creates its list, and later items with an equal rectangle are
    /// appended to that list, duplicates included.
    /// </summary>
    protected void AddToIndex(Dictionary<RectangleF, List<T>> index, RectangleF bounds, T item)
    {
        if (index == null)
            throw new ArgumentNullException("dicts");
        if (index.ContainsKey(bounds))
        {
            index[bounds].Add(item);
            return;
        }
        index.Add(bounds, new List<T> { item });
    }
}
