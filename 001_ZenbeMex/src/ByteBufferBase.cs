/// <summary>
/// Base for byte buffers whose array is allocated at the count passed in; subclasses supply the
/// length and may override byte access.
/// </summary>
internal abstract class ByteBufferBase
{
    protected internal byte[] buffer;

    public abstract int GetLength();

    protected internal ByteBufferBase(int count)
    {
        buffer = new byte[count];
    }

    public virtual byte GetByte(int index)
    {
        return buffer[index];
    }
}
