/*
 * Reads and writes a one-pass signature packet. The reading constructor takes, in order, one byte
 * each for version, signature type, hash algorithm and key algorithm, then eight bytes of key ID
 * and a final nesting flag byte. The other constructor fixes the version at 3. WriteBody emits the
 * fields in the same order into a buffer, which is handed to the output under the OnePassSignature
 * tag.
 */
using System.IO;

internal sealed class OnePassSignaturePacket : Packet
{
	private int version;

	private int signatureType;

	private HashAlgorithmId hashAlgorithm;

	private Certificate keyAlgorithm;

	private long keyId;

	private int nestedFlag;

	internal OnePassSignaturePacket(PacketReader2 reader)
	{
		this.version = reader.ReadByte();
		this.signatureType = reader.ReadByte();
		this.hashAlgorithm = (HashAlgorithmId)reader.ReadByte();
		this.keyAlgorithm = (Certificate)reader.ReadByte();
		// Key ID bytes arrive most significant first: bytes 00 00 00 00 00 00 01 02 give 258.
		this.keyId |= (long)reader.ReadByte() << 56;
		this.keyId |= (long)reader.ReadByte() << 48;
		this.keyId |= (long)reader.ReadByte() << 40;
		this.keyId |= (long)reader.ReadByte() << 32;
		this.keyId |= (long)reader.ReadByte() << 24;
		this.keyId |= (long)reader.ReadByte() << 16;
		this.keyId |= (long)reader.ReadByte() << 8;
		this.keyId |= (uint)reader.ReadByte();
		this.nestedFlag = reader.ReadByte();
	}

	public OnePassSignaturePacket(int signatureType, HashAlgorithmId hashAlgorithm, Certificate keyAlgorithm, long keyId, bool isNested)
	{
		this.version = 3;
		this.signatureType = signatureType;
		this.hashAlgorithm = hashAlgorithm;
		this.keyAlgorithm = keyAlgorithm;
		this.keyId = keyId;
		// The flag is the inverse of isNested: 1 when not nested, 0 when nested.
		this.nestedFlag = ((!isNested) ? 1 : 0);
	}

	public int GetSignatureType()
	{
		return this.signatureType;
	}

	public Certificate GetKeyAlgorithm()
	{
		return this.keyAlgorithm;
	}

	public HashAlgorithmId GetHashAlgorithm()
	{
		return this.hashAlgorithm;
	}

	public long GetKeyId()
	{
		return this.keyId;
	}

	/// <summary>
	/// The body is built in its own MemoryStream so that ajws receives it as one byte array
	/// together with the tag.
	/// </summary>
	public override void WriteBody(PacketWriter output)
	{
		MemoryStream stream = new MemoryStream();
		PacketWriter writer = new PacketWriter(stream);
		writer.bhxw(new byte[]
		{
			(byte)this.version,
			(byte)this.signatureType,
			(byte)this.hashAlgorithm,
			(byte)this.keyAlgorithm
		});
		writer.ajwu(this.keyId);
		writer.WriteByte((byte)this.nestedFlag);
		output.ajws(PacketTag.OnePassSignature, stream.ToArray(), true);
	}
}
