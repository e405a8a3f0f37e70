/*
 * Holds a parameter record, a block cipher, a 16-byte public key and a fingerprint whose byte
 * count comes from the parameters. Parse accepts an existing instance, a BinaryReader, a Stream or
 * a byte array, and reads the fields in that order. The payload concatenates the parameter id, the
 * cipher value, the key and the fingerprint. Decode parses an encrypted block, requires its header
 * cipher to match this one, and decrypts it with the stored key.
 */
using System;
using System.IO;

internal sealed class KeyExchangeInfo : BinaryPayloadBase, ITokenCodec
{
	private RecordKind5 parameters;
	private BlockCipher algorithm;
	private byte[] publicKey;
	private byte[] fingerprint;

	/// <summary>
	/// The constructor takes the fingerprint before the public key, which is the reverse of the
	/// order on the wire.
	/// </summary>
	public KeyExchangeInfo(RecordKind5 parameters, BlockCipher algorithm, byte[] fingerprint, byte[] publicKey)
		: base(false)
	{
		this.parameters = parameters;
		this.algorithm = algorithm;
		this.publicKey = ByteUtil.Clone(publicKey);
		this.fingerprint = ByteUtil.Clone(fingerprint);
	}

	public static KeyExchangeInfo Parse(object obj)
	{
		KeyExchangeInfo result = obj as KeyExchangeInfo;
		if (result != null)
			return result;
		BinaryReader reader = obj as BinaryReader;
		if (reader != null)
			return ReadFrom(reader);
		Stream stream = obj as Stream;
		if (stream != null)
			return ReadFrom(new BinaryReader(stream));
		byte[] buffer = obj as byte[];
		if (buffer != null)
			return ReadFrom(new BinaryReader(new MemoryStream(buffer)));

		// Any other type, and null, reaches this point because every cast above yields null.
		throw new ArgumentException(string.Format(StringTable.GetString(1246114327), obj));
	}

	internal static KeyExchangeInfo ReadFrom(BinaryReader reader)
	{
		RecordKind5 parameters = RecordKind5.Read(reader);
		BlockCipher algorithm = BlockCipher.Read(reader);
		// The key is always 16 bytes; the fingerprint length is whatever parameters.GetBits()
		// returns.
		byte[] publicKey = BinaryReaderHelpers.ReadExactBytes(reader, 16);
		byte[] fingerprint = BinaryReaderHelpers.ReadExactBytes(reader, parameters.GetBits());
		return new KeyExchangeInfo(parameters, algorithm, fingerprint, publicKey);
	}

	public override byte[] GetPayload()
	{
		return ComputeHash();
	}

	public RecordKind5 GetParameters()
	{
		return parameters;
	}

	public BlockCipher GetAlgorithm()
	{
		return algorithm;
	}

	public ChainEntry CreateContext()
	{
		return new ChainEntry(GetParameters(), GetAlgorithm());
	}

	public byte[] GetFingerprint()
	{
		return ByteUtil.Clone(fingerprint);
	}

	internal bool Verify(byte[] hash)
	{
		return ByteUtil.Matches(fingerprint, hash);
	}

	public byte[] GetPublicKey()
	{
		return ByteUtil.Clone(publicKey);
	}

	/// <summary>
	/// Returns the stored array itself, unlike GetPublicKey, which goes through ByteUtil.Clone.
	/// </summary>
	internal byte[] PublicKeyBytes()
	{
		return publicKey;
	}

	public override bool Equals(object obj)
	{
		if (this == obj)
			return true;

		KeyExchangeInfo other = obj as KeyExchangeInfo;
		return other != null
			&& parameters.Equals((object)other.parameters)
			&& algorithm.Equals((object)other.algorithm)
			&& ByteUtil.AreEqual(publicKey, other.publicKey)
			&& ByteUtil.AreEqual(fingerprint, other.fingerprint);
	}

	public override int GetHashCode()
	{
		int result = parameters.GetHashCode();
		// Each field is folded into the hash with a multiplier of 31, so the field order affects
		// the hash.
		result = 31 * result + algorithm.GetHashCode();
		result = 31 * result + ByteUtil.GetHash(publicKey);
		result = 31 * result + ByteUtil.GetHash(fingerprint);
		return result;
	}

	internal byte[] ComputeHash()
	{
		return ByteBuilder.Create()
			.Append(parameters.GetId())
			.Append(algorithm.GetValue())
			.Append(publicKey)
			.Append(fingerprint)
			.ToArray();
	}

	public SegmentWriter Decode(byte[] data)
	{
		try
		{
			return Unwrap(EncryptedBlock.Parse((object)data));
		}
		catch (IOException ex)
		{
			// Only IOException is rewrapped with a prefixed message; other exceptions pass through
			// unchanged.
			throw new IOException(StringTable.GetString(1246114168) + ex.Message);
		}
	}

	internal SegmentWriter Unwrap(EncryptedBlock block)
	{
		int cipherId = GetAlgorithm().GetValue();
		// The block's header cipher value must equal this instance's cipher value, or decryption
		// is refused.
		if (block.Header().GetCipher().GetValue() != cipherId)
			throw new ArgumentException(StringTable.GetString(1246115762));

		return new PayloadDecryptor(BlockCipher.FromValue(cipherId), publicKey, block.Revision(), null)
			.Decrypt(block);
	}

	public bool Contains(SegmentWriter segment)
	{
		return ChainFactory.Matches(this, segment);
	}
}
