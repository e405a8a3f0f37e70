/// <summary>
/// Parses a physical-dimensions chunk as two big-endian 32-bit integers followed by one byte,
/// stored in that order as the record's first, second and third values.
/// </summary>
internal sealed class PngChunkParser : PngChunkReader
{
    public override PngChunkType ReadChunkType
    {
        get { return PngChunkType.PhysicalDimensions; }
    }

    protected override Chunk ReadChunkData(BigEndianStream stream, int length)
    {
        MetadataRecord4 chunk = new MetadataRecord4();
        chunk.SetFirstValue(stream.ReadInt32());
        chunk.SetSecondValue(stream.ReadInt32());
        chunk.SetThirdValue(stream.ReadByte());
        return chunk;
    }
}
