/// <summary>
/// Reports the zTXt chunk type. ReadChunk ignores the stream and the length and returns a newly
/// constructed StringChunk.
/// </summary>
internal sealed class CompressedTextChunk : PngChunk
{
    public CompressedTextChunk()
    {

    }

    public override ChunkKind GetChunkType()
    {
        return ChunkKind.zTXt;
    }

    protected override ChunkBase ReadChunk(BigEndianStream stream, int length)
    {
        var chunk = new StringChunk();
        return chunk;
    }
}
