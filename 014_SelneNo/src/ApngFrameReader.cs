/// <summary>
/// Parses an APNG frame-control chunk body by reading, in stream order, a 32-bit sequence number,
/// then width, height, X and Y, two 16-bit delay values, and one byte each for the dispose and
/// blend modes. The length argument is never consulted.
/// </summary>
internal sealed class ApngFrameReader : ChunkLoader
{
    public override AnimationFormat GetBlockId() => AnimationFormat.fcTL;

    protected override SerializableBlock LoadImageBody(PngStream stream, int length)
    {
        var sequenceNumber = stream.ReadInt32();
        var frameControlChunk = new FrameControlChunk(
            new SelneNo.Rectangle
            {
                Width = stream.ReadInt32(),
                Height = stream.ReadInt32(),
                X = stream.ReadInt32(),
                Y = stream.ReadInt32(),
            })
            {
                SequenceNumber = sequenceNumber,
                DelayNum = stream.ReadUInt16(),
                DelayDen = stream.ReadUInt16(),
                DisposeOperation = (DisposeMode)stream.ReadByte(),
                BlendOperation = (BlendMode2)stream.ReadByte(),
            };

        return frameControlChunk;
    }
}
