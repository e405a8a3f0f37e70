/// <summary>
/// Each Write replaces the buffer with a new array of MathHelper.GetCapacity(length) bytes and
/// copies in the first length bytes of data.
/// </summary>
internal sealed class DataBlock2 : IByteWriter
{
    private byte[] buffer;

    public byte[] GetBuffer()
    {
        return buffer;
    }

    private void SetBuffer(byte[] value)
    {
        buffer = value;
    }

    public void Write(byte[] data, int length)
    {
        int size = MathHelper.GetCapacity(length);
        SetBuffer(new byte[size]);
        global::System.Array.Copy(data, GetBuffer(), length);
    }
}
