/*
 * Enumerates a paged array one element at a time and keeps the whole page that holds the current
 * index as a buffer. Subclasses move the index and then call LoadBlock. LoadBlock maps the index
 * to its page, makes one of two container calls on that page (which one depends on whether this is
 * a removing iterator) and caches the page's items. Current and SetCurrent then address that
 * buffer at the index modulo the page size.
 */
using System;
using System.Collections.Generic;

internal abstract class BlockEnumerator<T0> : System.Collections.Generic.IEnumerator<T0>, System.IDisposable, System.Collections.IEnumerator
{
    protected readonly PagedArray<T0> source;
    /// <summary>
    /// When true, SetCurrent throws and LoadBlock makes the cfgk call on the page container instead
    /// of cfgj.
    /// </summary>
    private readonly bool isRemover;
    private Int64 index;
    private T0[] buffer;

    public abstract bool MoveNext();

    public abstract void Reset();

    protected BlockEnumerator(PagedArray<T0> source, bool is_remover)
    {
        this.source = source;
        this.isRemover = is_remover;
    }

    public Int64 Index()
    {
        return this.index;
    }

    protected void Index(Int64 value)
    {
        this.index = value;
    }

    public T0 Current
    {
        get
        {
            // A null buffer means the index lies outside the array, so the array's default value
            // is returned instead of throwing.
            if (this.GetBuffer() == null)
            {
                return this.source.GetDefaultValue();
            }

            // With a page size of 4 and index 9, this reads slot 1 of the buffer that holds page
            // 2.
            return this.GetBuffer()[this.Index() % this.source.PageSize];
        }
    }

    public void SetCurrent(T0 value)
    {
        if (this.isRemover)
        {
            throw new NotSupportedException("Cannot set value on the unlinking iterator");
        }
        if (this.GetBuffer() == null)
        {
            // Writes while the index is outside the array are ignored without an error.
            return;
        }
        this.GetBuffer()[this.Index() % this.source.PageSize] = value;
    }

    object System.Collections.IEnumerator.Current
    {
        get
        {
            return this.Current;
        }
    }

    protected T0[] GetBuffer()
    {
        return this.buffer;
    }

    protected void SetBuffer(T0[] value)
    {
        this.buffer = value;
    }

    public void Dispose()
    {
    }

    protected void LoadBlock()
    {
        // Out-of-range indexes, negative ones included, clear the buffer rather than throwing, so
        // Current then falls back to the default value.
        if (this.Index() < 0 || this.Index() >= this.source.GetLength())
        {
            this.SetBuffer(null);
            return;
        }

        // The page number is the index divided by the page size, so index 9 with a page size of 4
        // loads page 2.
        int seg_index = (int)(this.Index() / this.source.PageSize);

        var temp_seg = this.source.ccro[seg_index];

        if (this.isRemover)
        {
            this.source.ccro.cfgk(temp_seg, seg_index);
        }
        else
        {
            this.source.ccro.cfgj(temp_seg, seg_index);
        }

        this.SetBuffer(temp_seg.GetItems());
    }
}
