/// <summary>
/// Packet type whose constructors pass everything to PacketBase unchanged; WriteTo writes one chunk
/// tagged ChunkType.Status, carrying the result of the inherited n() call, to the given
/// ChunkOutput.
/// </summary>
internal sealed class StatusPacket : PacketBase
{
    internal StatusPacket(ByteSink sink) : base(sink)
    {
    }

    public StatusPacket(PacketHeader header, PacketOptions options, PacketPayload payload, byte[] data, byte[] extra)
        : base(header, options, payload, data, extra)
    {
    }

    public StatusPacket(PacketHeader header, PacketOptions options, int length, PacketPayload payload, byte[] data, byte[] extra)
        : base(header, options, length, payload, data, extra)
    {
    }

    public override void WriteTo(ChunkOutput output)
    {
        output.d(ChunkType.Status, this.n());
    }
}
