/// <summary>
/// Reads the body of a tRNS chunk by copying length bytes into a new prefixed block.
/// </summary>
internal sealed class TransparencyChunkReader : PngChunkReader
{
    public override ChunkType GetChunkType() { return ChunkType.tRNS; }

    protected override SerializableBlock LoadImageBody(PngStream stream, int length)
    {
        var block = new PrefixedBlock();
        block.SetData(new byte[length]);
        stream.Read(block.GetData(), 0, block.GetData().Length);
        return block;
    }
}
