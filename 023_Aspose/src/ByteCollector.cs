/// <summary>
/// Collects written bytes into a single array.
/// </summary>
internal sealed class ByteCollector : ByteSinkBase
{
    public ByteCollector()
    {
    }

    public void Finish()
    {
        // Must run before ToBytes so buffered bytes are included.
        FlushBuffer();
    }

    public void WriteBytes(byte[] buffer, int offset, int count)
    {
        base.Write(buffer, offset, count);
    }

    public byte[] ToBytes()
    {
        return base.GetBytes();
    }
}
