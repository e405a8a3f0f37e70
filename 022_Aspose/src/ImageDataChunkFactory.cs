/// <summary>
/// Reads image data chunks of a PNG stream.
/// </summary>
internal sealed class ImageDataChunkFactory : PngChunk
{
    public ImageDataChunkFactory()
    {
    }

    public override ChunkKind GetChunkType()
    {
        return ChunkKind.IDAT;
    }

    protected override ChunkBase ReadChunk(BigEndianStream stream, int length)
    {
        ChunkData2 chunk = new ChunkData2();
        // Only the position, stream and length are recorded; the chunk data is not read here.
        chunk.alth(stream.Stream.Position);
        chunk.alth(stream.Stream);
        chunk.alth(length);
        return chunk;
    }
}
