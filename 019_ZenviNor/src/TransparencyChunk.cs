/// <summary>
/// Reader for the PNG transparency chunk: it allocates a blob of the chunk's length, fills it
/// through the stream's Read call and returns it as the chunk.
/// </summary>
sealed class TransparencyChunk : PngChunkReader
{
    public override PngChunkType ReadChunkType()
    {
        return PngChunkType.Transparency;
    }

    protected override Chunk ReadChunkData(BigEndianStream stream, int length)
    {
        SignedBlob pngChunkTransparency = new SignedBlob();
        pngChunkTransparency.SetData(new byte[length]);
        stream.Read(pngChunkTransparency.GetData(), 0, pngChunkTransparency.GetData().Length);
        return pngChunkTransparency;
    }
}
