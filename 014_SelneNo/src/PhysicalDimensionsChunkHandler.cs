/// <summary>
/// Reads a PNG pHYs chunk body (two 32-bit pixels-per-unit values and a unit byte) into an
/// ImageHeader as level, offset and count.
/// </summary>
internal sealed class PhysicalDimensionsChunkHandler : PngChunkReader
{
    public override ChunkType GetChunkType()
    {
        return ChunkType.pHYs;
    }

    protected override SerializableBlock LoadImageBody(PngStream reader, int chunkLength)
    {
        ImageHeader result = new ImageHeader();
        result.SetLevel(reader.ReadInt32());
        result.SetOffset(reader.ReadInt32());
        result.SetCount(reader.ReadByte());
        return result;
    }
}
