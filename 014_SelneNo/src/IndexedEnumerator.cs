/*
 * Enumerates an ArrayView by index, starting one position before the first item. MoveNext advances
 * first and then checks the bound, so an empty view returns false on the first call. Current reads
 * the view at the stored index, so it is meaningful only after MoveNext has returned true.
 */
using System;
using System.Collections;
using System.Collections.Generic;

[Configuration(FormatKind.Binary)]
internal sealed class IndexedEnumerator<T> : IEnumerator<T>, IDisposable, IEnumerator
{
    [Serialized]
    private ArrayView<T> m_items;

    [Serialized]
    private int m_index;

    public IndexedEnumerator(ArrayView<T> items)
    {
        if (items == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522704024));
        }

        this.m_items = items;
        Reset();
    }

    [DefaultConstructor]
    private protected IndexedEnumerator()
    {
    }

    public T Current
    {
        get
        {
            return this.m_items[this.m_index];
        }
    }

    object IEnumerator.Current
    {
        get
        {
            return Current;
        }
    }

    public bool MoveNext()
    {
        this.m_index++;
        return this.m_index < this.m_items.Length;
    }

    public void Reset()
    {
        this.m_index = -1;
    }

    public void Dispose()
    {
    }
}
