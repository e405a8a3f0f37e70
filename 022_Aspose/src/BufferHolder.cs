/// <summary>
/// Holds a generic array with a dirty flag, an offset and a length, each stored and returned
/// through a plain get/set pair; no method checks values or keeps the length in step with the
/// array.
/// </summary>
internal sealed class BufferHolder<T>
{
    private T[] items;

    private bool isDirty;

    private long offset;

    private long length;

    public BufferHolder()
    {
    }

    public T[] GetItems()
    {
        return this.items;
    }

    public void SetItems(T[] value)
    {
        this.items = value;
    }

    public bool GetIsDirty()
    {
        return this.isDirty;
    }

    public void SetIsDirty(bool value)
    {
        this.isDirty = value;
    }

    public long GetOffset()
    {
        return this.offset;
    }

    public void SetOffset(long value)
    {
        this.offset = value;
    }

    public long GetLength()
    {
        return this.length;
    }

    public void SetLength(long value)
    {
        this.length = value;
    }
}
