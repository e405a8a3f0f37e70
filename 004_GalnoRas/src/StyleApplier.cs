/// <summary>
/// Writes this header's ToBytes() output through the writer as a SecretSubkey packet.
/// </summary>
sealed class StyleApplier : EncryptionHeader
{
	public override void WriteTo(ByteWriter writer)
	{
		writer.brrk(PacketTag.SecretSubkey, ToBytes(), true);
	}
}
