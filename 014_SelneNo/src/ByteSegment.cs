/// <summary>
/// Wraps a byte array with a start offset and an inclusive end index. The whole-array constructor
/// sets end to Length - 1, so an empty array gives -1.
/// </summary>
internal sealed class ByteSegment
{
    private byte[] data;

    private int offset;

    private int end;

    public ByteSegment(byte[] data)
    {
        this.data = data;
        this.offset = 0;
        this.end = data.Length - 1;
    }

    public ByteSegment(byte[] data, int start, int end)
    {
        this.data = data;
        this.offset = start;
        this.end = end;
    }

    /// <summary>
    /// The indexer reads the underlying array directly and ignores offset and end.
    /// </summary>
    [System.Runtime.CompilerServices.IndexerName("Item")]
    public byte this[int index] => this.data[index];

    public byte[] GetData()
    {
        return data;
    }

    public int GetOffset()
    {
        return offset;
    }

    public int GetEnd()
    {
        return end;
    }
}
