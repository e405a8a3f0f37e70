/// <summary>
/// Holds a byte array sized at construction and read by index; subclasses report the size.
/// </summary>
internal abstract class ByteBuffer2
{
    protected internal byte[] Bytes;

    public abstract int GetSize();

    protected internal ByteBuffer2(int size)
    {
        Bytes = new byte[size];
    }

    public virtual byte GetByte(int index)
    {
        return Bytes[index];
    }
}
