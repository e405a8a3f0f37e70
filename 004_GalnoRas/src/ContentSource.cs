/*
 * Holds a recipient tag and a key that the constructor reads from a ByteReader. GetKey hands out a
 * clone so callers cannot alter the stored key, and WriteKeyInfo writes both back out.
 */
using System.Diagnostics.CodeAnalysis;

internal sealed class ContentSource : CryptoHeaderBase
{
	private readonly PacketTag recipient;

	private readonly byte[] key;

	internal ContentSource(PacketTag recipient, ByteReader reader)
	{
		this.recipient = recipient;
		this.key = reader.ayhv();
	}

	public PacketTag GetRecipient()
	{
		return this.recipient;
	}

	public byte[] GetKey()
	{
		return (byte[])this.key.Clone();
	}

	public override void WriteKeyInfo(ByteWriter writer)
	{
		writer.brrk(this.recipient, this.key, true);
	}
}
