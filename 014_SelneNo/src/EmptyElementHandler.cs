/// <summary>
/// Handles sBIT by reading nothing, so the chunk is passed over without producing a block.
/// </summary>
internal sealed class EmptyElementHandler : PngChunk
{
    public override ChunkName ChunkType
    {
        get { return ChunkName.sBIT; }
    }

    protected override ChecksummedBlock LoadCore(BigEndianStream stream, int length)
    {
        return null;
    }
}
