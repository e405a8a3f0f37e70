/// <summary>
/// Holds one byte array, stored and returned by reference without copying.
/// </summary>
internal sealed class ByteBufferHolder : RecordBase3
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
