/// <summary>
/// Reports itself as the zTXt PNG chunk; loading returns a new StringRecord regardless of stream
/// contents.
/// </summary>
internal sealed class ZlibTextChunkHandler : PngChunk
{
    public ZlibTextChunkHandler() : base()
    {
    }
    public override ChunkName ChunkType()
    {
        return ChunkName.zTXt;
    }
    protected override ChecksummedBlock LoadCore(BigEndianStream stream, int length)
    {
        return new StringRecord();
    }
}
