/// <summary>
/// Record that keeps the byte array it is given, without copying it.
/// </summary>
internal sealed class ByteBufferHolder2 : RecordBase3
{
    private byte[] data;
    internal byte[] GetData()
    {
        return data;
    }
    internal void SetData(byte[] value)
    {
        data = value;
    }
}
