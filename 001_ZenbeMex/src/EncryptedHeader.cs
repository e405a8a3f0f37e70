/*
 * Holds a header of four single bytes (version, which must be 1, then algorithm, size and rounds)
 * followed by a payload whose length depends on the size value. One constructor parses these from
 * a stream in that order; the other builds them from arguments.
 */
using System;

internal sealed class EncryptedHeader : BinaryRecord2
{
	public EncryptedHeader(PeekableStream stream) : base(stream)
	{
		this.version = stream.ReadSingleByte();
		if (this.version != 1)
		{
			throw new ArgumentException(StringTable2.Lookup(-2077981891) + this.version.ToString());
		}
		this.algorithm = (KeyAlgorithm)stream.ReadSingleByte();
		this.keySize = (BlockSize)stream.ReadSingleByte();
		this.rounds = stream.ReadSingleByte();
		// The size byte read just before sets the payload length, e.g. Gcm gives 12 bytes; an
		// unlisted value throws before any payload is read.
		this.payload = new byte[EncryptedHeader.GetPayloadLength(this.keySize)];
		stream.ReadFully(this.payload);
	}

	public EncryptedHeader(KeyAlgorithm algorithm, BlockSize keySize, int rounds, byte[] payload) : base(null)
	{
		this.version = 1;
		this.algorithm = algorithm;
		this.keySize = keySize;
		// In the default unchecked context the cast keeps only the low byte, so 300 is stored as
		// 44.
		this.rounds = (byte)rounds;
		this.payload = ByteArrayHelper.Clone(payload);
	}

	public byte GetVersion()
	{
		return this.version;
	}

	public KeyAlgorithm GetAlgorithm()
	{
		return this.algorithm;
	}

	public BlockSize GetKeySize()
	{
		return this.keySize;
	}

	public int GetRounds()
	{
		return this.rounds;
	}

	public byte[] GetPayload()
	{
		return this.payload;
	}

	public static int GetPayloadLength(BlockSize keySize)
	{
		switch (keySize)
		{
		case BlockSize.Eax:
			return 16;
		case BlockSize.Ocb:
			return 15;
		case BlockSize.Gcm:
			return 12;
		default:
			throw new ArgumentException(StringTable2.Lookup(-2077981869) + keySize.ToString());
		}
	}

	private readonly byte version;

	private readonly KeyAlgorithm algorithm;

	private readonly BlockSize keySize;

	private readonly byte rounds;

	private readonly byte[] payload;
}
