/// <summary>
/// Builds a 12-byte payload: a fixed four-byte tag, then the frame count and the play count, each
/// cast to uint and written big-endian.
/// </summary>
internal sealed class AnimationChunk : SerializableBlock
{
    public int NumFrames { get; set; }

    public int NumPlays { get; set; }

    protected override byte[] GetPayload()
    {
        byte[] data = new byte[12];
        ByteOrderConverter.WriteUInt32BigEndian(0x6163544C, data, 0);
        ByteOrderConverter.WriteUInt32BigEndian((uint)this.NumFrames, data, 4);
        ByteOrderConverter.WriteUInt32BigEndian((uint)this.NumPlays, data, 8);
        return data;
    }
}
