/// <summary>
/// Wraps a byte array with an offset and a limit that are only read back through getters; the
/// indexer reads the whole array directly, so it does not add the offset.
/// </summary>
internal sealed class ByteSegment
{
    private byte[] data;

    private int offset;

    private int limit;

    public ByteSegment(byte[] data)
    {
        this.data = data;
        offset = 0;
        limit = data.Length - 1;
    }
    public ByteSegment(byte[] data, int pos, int len)
    {
        this.data = data;
        offset = pos;
        limit = len;
    }
    public byte this[int index] => data[index];
    public byte[] GetData()
    {
        return data;
    }
    public int GetOffset()
    {
        return offset;
    }
    public int GetLimit()
    {
        return limit;
    }
}
