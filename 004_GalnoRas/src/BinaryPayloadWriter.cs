/// <summary>
/// Writes the stored payload bytes as one Marker packet through the writer.
/// </summary>
internal sealed class BinaryPayloadWriter : CryptoHeaderBase
{
	private byte[] payload;

	public override void WriteTo(ByteWriter writer)
	{
		writer.WritePacket(PacketTag.Marker, payload, true);
	}
}
