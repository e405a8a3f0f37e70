/// <summary>
/// Reports IDAT as its chunk type and builds each body as a ChunkedStream on the source stream,
/// starting at its current position and sized to length.
/// </summary>
internal sealed class PngChunkWriter : PngChunkReader
{
    public override ChunkType GetChunkType() => ChunkType.IDAT;

    protected override SerializableBlock LoadImageBody(PngStream streamContainer, int length)
    {
        var ret = new ChunkedStream();
        ret.SetStartOffset(streamContainer.Stream.Position);
        ret.SetBaseStream(streamContainer.Stream);
        ret.SetChunkSize(length);
        return ret;
    }
}
