/// <summary>
/// Reuses one array: CreateBuffer passes the field by ref to EnsureCapacity and returns the
/// resulting array, so all callers share it until Release drops it.
/// </summary>
internal sealed class ResizableBuffer<T> : BufferFactory<T>
{
    private T[] buffer;

    public ResizableBuffer(ValueFactory<T> factory)
        : base(factory)
    {
    }

    public override T[] CreateBuffer(int size)
    {
        this.EnsureCapacity(ref this.buffer, size);
        return this.buffer;
    }

    public override void Release()
    {
        this.buffer = null;
    }
}
