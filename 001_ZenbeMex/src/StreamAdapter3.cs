/// <summary>
/// Adapts an HmacTransform to two byte-buffer interfaces. Enqueue attaches a key built from the
/// given slice, Write feeds bytes, ReadAll copies out GetPosition bytes, Position reports the inner
/// stream's output size, and Reset flushes the transform.
/// </summary>
internal sealed class StreamAdapter3 : IBufferedBytes, IByteBuffer
{
    private readonly HmacTransform transform;

    internal StreamAdapter3(HmacTransform d)
    {
        transform = d;
    }

    public void Enqueue(byte[] d, int e, int x)
    {
        transform.Attach(new KeyParameter(d, e, x));
    }

    public void Write(byte[] d, int e, int x)
    {
        transform.WriteBytes(d, e, x);
    }

    public byte[] ReadAll()
    {
        byte[] array = new byte[transform.GetPosition()];
        transform.ReadBytes(array, 0);
        return array;
    }

    public void ReadInto(byte[] d, int e)
    {
        transform.ReadBytes(d, e);
    }

    public int Position()
    {
        return transform.InnerStream().GetOutputSize();
    }

    public int Length()
    {
        return transform.GetPosition();
    }

    public void Reset()
    {
        transform.Flush();
    }
}
