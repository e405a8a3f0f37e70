/// <summary>
/// Reads an acTL chunk body as two 32-bit integers in fixed order, frame count first and play count
/// second, into a new AnimationChunk.
/// </summary>
internal sealed class AnimationInfoReader : ChunkLoader
{
    public override AnimationFormat GetBlockId()
    {
        return AnimationFormat.acTL;
    }

    protected override SerializableBlock LoadImageBody(PngStream stream, int length)
    {
        AnimationChunk chunk = new AnimationChunk();
        chunk.NumFrames = stream.ReadInt32();
        chunk.NumPlays = stream.ReadInt32();
        return chunk;
    }
}
