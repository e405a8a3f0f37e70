/// <summary>
/// A chunk reader whose GetCount returns 1049. It decodes a resource as one big-endian Int32 from
/// the first four bytes, throwing PsdFormatException when fewer than four exist.
/// </summary>
[LabelAttribute]
internal sealed class HeaderReader2 : IChunkReader2
{
    public HeaderReader2()
    {
    }
    public int GetCount()
    {
        return 1049;
    }

    public BinaryRecord ReadChunk(byte[] imageResourceData)
    {
        var resource = new Int32ResourceBlock();
        if (imageResourceData.Length < 4)
        {
            throw new PsdFormatException(StringTable.GetString(1522748598), resource);
        }

        resource.Value = BigEndianConverter.ReadBigEndianInt32(imageResourceData, 0);
        return resource;
    }
}
