using System.Collections.Generic;

/// <summary>
/// A sparse list indexed by int; an index with nothing stored reads back as the default value (null).
/// </summary>
internal sealed class IndexedList<T>
{
    private readonly Dictionary<int, T> items = new Dictionary<int, T>();

    internal T this[int index]
    {
        get { T item; return items.TryGetValue(index, out item) ? item : default(T); }
        set { items[index] = value; }
    }
}
