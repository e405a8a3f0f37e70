/// <summary>
/// Describes a span of bytes made of a prefix followed by data, with all four sizes fixed at
/// construction. It copies the data out, writes the span to a buffer through a DataSegment, or
/// reads text at its offset.
/// </summary>
internal sealed class ByteRange
{
    private readonly int offset;
    private readonly int length;
    private readonly int prefixSize;
    private readonly int dataSize;

    internal ByteRange(int rangeOffset, int rangeLength, int rangePrefixSize, int rangeDataSize)
    {
        offset = rangeOffset;
        length = rangeLength;
        prefixSize = rangePrefixSize;
        dataSize = rangeDataSize;
    }

    internal byte[] ExtractBytes(byte[] data)
    {
        // Takes dataSize bytes right after the prefix: prefixSize 4 and dataSize 10 copy data[4]
        // through data[13]. Array.Copy throws if data is shorter than that.
        byte[] result = new byte[dataSize];
        System.Array.Copy(data, GetPrefixSize(), result, 0, result.Length);

        return result;
    }

    internal void WriteRange(ByteBuffer buffer, byte[] data, DataSegment segment)
    {
        var start = segment.GetCode() - GetPrefixSize();
        var end = GetPrefixSize() + dataSize;
        segment.WriteBytes(buffer, data, start, end);
    }

    internal string ReadText(ByteBuffer buffer, StringProvider provider, bool flag)
    {
        return provider.dxvv(buffer, GetOffset(), flag);
    }

    internal int GetOffset()
    {
        return offset;
    }

    internal int GetLength()
    {
        return length;
    }

    internal int GetPrefixSize()
    {
        return prefixSize;
    }
}
