/// <summary>
/// Reports PngChunkType.Gamma and reads the chunk data as one big-endian 32-bit integer stored as
/// the level, ignoring the given length.
/// </summary>
internal sealed class GammaChunkReader : PngChunkReader
{
    public override PngChunkType ReadChunkType()
    {
        return PngChunkType.Gamma;
    }

    protected override Chunk ReadChunkData(BigEndianStream stream, int length)
    {
        PayloadRecord2 chunk = new PayloadRecord2();
        chunk.SetLevel(stream.ReadInt32());
        return chunk;
    }
}
