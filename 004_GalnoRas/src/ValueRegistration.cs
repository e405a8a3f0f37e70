/// <summary>
/// Writes its encoded bytes through the writer as a public-subkey packet.
/// </summary>
internal sealed class ValueRegistration : PublicKeyPacket
{
    public override void WritePacket(ByteWriter writer)
    {
        writer.WritePacket(PacketTag.PublicSubkey, GetEncodedBytes(), true);
    }
}
