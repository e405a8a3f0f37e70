/*
 * Pairs a key with a sequence of items. Enumeration delegates to the stored sequence every time,
 * so the items are not copied and any change to the underlying source shows up on later
 * enumerations.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class KeyedGroupImpl<TKey, TItem> : IItemSequence<TKey, TItem>, IEnumerable<TItem>, IEnumerable
{
    private TKey key;
    private IEnumerable<TItem> items;

    internal KeyedGroupImpl(TKey key, IEnumerable<TItem> items)
    {
        this.items = items;
        this.key = key;
    }

    [SpecialName]
    public TKey GetContainer()
    {
        return key;
    }

    /// <summary>
    /// Replaces the key that GetContainer returns; the items stay the same.
    /// </summary>
    public void SetTag(TKey value)
    {
        key = value;
    }

    public IEnumerator<TItem> GetEnumerator()
    {
        return items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
