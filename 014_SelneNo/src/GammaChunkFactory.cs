/// <summary>
/// Handles gAMA chunks: loading reads one 32-bit integer into a new FrameMarker's marker index; the
/// length argument is not used.
/// </summary>
internal sealed class GammaChunkFactory : PngChunk
{
    public override ChunkName ChunkType
    {
        get
        {
            return ChunkName.gAMA;
        }
    }

    protected override ChecksummedBlock LoadCore(BigEndianStream stream, int length)
    {
        var marker = new FrameMarker();
        marker.SetMarkerIndex(stream.ReadInt32());
        return marker;
    }
}
