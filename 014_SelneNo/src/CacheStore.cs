/*
 * Keeps an append-only list of ItemBase objects in insertion order and exposes them by count,
 * index and enumeration; ToString joins them with single spaces. Nothing removes items, so an
 * index stays valid once handed out.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;

internal sealed class CacheStore : IEnumerable<ItemBase>
{
    private List<ItemBase> items = new List<ItemBase>();

    public CacheStore()
    {
    }

    internal void Append(ItemBase item)
    {
        items.Add(item);
    }

    public int Size()
    {
        return items.Count;
    }

    public bool IsEmpty()
    {
        return items.Count == 0;
    }

    /// <summary>
    /// Read-only; an index outside 0..Size()-1 throws from the underlying List.
    /// </summary>
    public ItemBase this[int index]
    {
        get
        {
            return items[index];
        }
    }

    public IEnumerator<ItemBase> GetEnumerator()
    {
        return items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public override string ToString()
    {
        if (items.Count == 0)
        {
            return StringDecoder.DecodeString(312695084);
        }

        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < items.Count; i++)
        {
            builder.Append(items[i]);
            // The space goes between items and not after the last one, so three items give "a b
            // c".
            if (items.Count - 1 != i)
            {
                builder.Append(' ');
            }
        }

        return builder.ToString();
    }
}
