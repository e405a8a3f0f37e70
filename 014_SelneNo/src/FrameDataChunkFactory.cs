/// <summary>
/// Loads an fdAT chunk without reading its frame data: it reads the sequence index, then records
/// the stream, the position after it and the remaining length, which is length minus those 4 bytes.
/// </summary>
internal sealed class FrameDataChunkFactory : ChunkLoader
{
    public override AnimationFormat GetBlockId()
    {
        return AnimationFormat.fdAT;
    }

    protected override SerializableBlock LoadImageBody(PngStream stream, int length)
    {
        IndexHolder3 chunk = new IndexHolder3();
        chunk.SetIndex(stream.ReadInt32());
        chunk.SetStartOffset(stream.Stream.Position);
        chunk.SetBaseStream(stream.Stream);
        chunk.SetChunkSize(length - 4);
        return chunk;
    }
}
