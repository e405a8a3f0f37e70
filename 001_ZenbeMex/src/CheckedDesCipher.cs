/*
 * Wraps and unwraps a key using CBC encryption in two passes plus an 8-byte checksum. Configure
 * must run first. It builds the CBC cipher and, for wrapping, draws or takes an 8-byte IV; for
 * unwrapping it keeps only the key, because Decode recovers the IV from the input. Encode appends
 * a checksum cut from a SHA-1 digest, encrypts under the IV, prepends the IV, reverses the whole
 * buffer and encrypts it again under FixedIv. Decode undoes those steps in reverse order and
 * rejects the result when the checksum does not match.
 */
using System;

internal sealed class CheckedDesCipher : ITextCodec
{
	private CbcBlockMode cipher;
	private KeyMaterial6 key;
	private AesKey keyWithIv;
	private byte[] iv;
	private bool forWrapping;
	/// <summary>
	/// CalculateChecksum uses this in both directions; the 20-byte buffer matches the SHA-1 output
	/// size.
	/// </summary>
	private readonly ByteWriter3 digest = new Sha1Hash();
	private readonly byte[] digestBuffer = new byte[20];

	public CheckedDesCipher()
	{
	}

	/// <summary>
	/// Encode and Decode both use this IV for the outer pass. Because it is fixed, Decode can undo
	/// that pass before it knows the per-message IV.
	/// </summary>
	private static readonly byte[] FixedIv = new byte[] { 74, 221, 162, 44, 121, 232, 33, 5 };

	public void Configure(bool forWrapping, ICipherParameters2 parameters)
	{
		this.forWrapping = forWrapping;
		cipher = new CbcBlockMode(new TripleDesCipher());

		// This stays null unless the parameters carry their own random source; it is handed to
		// ObjectFactory.EnsureDefault, which produces the generator for the IV.
		RandomSource random = null;
		WrappedSource wrapped = parameters as WrappedSource;
		if (wrapped != null)
		{
			parameters = wrapped.GetInnerSource();
			random = wrapped.GetOptions();
		}

		KeyMaterial6 keyMaterial = parameters as KeyMaterial6;
		if (keyMaterial != null)
		{
			key = keyMaterial;
			// Wrapping with a bare key draws a fresh random 8-byte IV. Unwrapping keeps only the
			// key, since Decode reads the IV from the wrapped data.
			if (forWrapping)
			{
				iv = new byte[8];
				ObjectFactory.EnsureDefault(random).NextBytes(iv);
				keyWithIv = new AesKey(key, iv);
				return;
			}
		}
		else
		{
			AesKey withIv = parameters as AesKey;
			if (withIv != null)
			{
				// An explicit IV is accepted only for wrapping; unwrapping always takes its IV
				// from the input.
				if (!forWrapping)
					throw new ArgumentException(StringTable.GetString(1246036263));

				keyWithIv = withIv;
				iv = withIv.GetIV();
				key = (KeyMaterial6)withIv.GetParameters();
				// Both passes and Decode's split assume an IV of exactly 8 bytes.
				if (iv.Length != 8)
					throw new ArgumentException(StringTable.GetString(1246036214), StringTable.GetString(1246036189));
			}
		}
	}

	public string GetEncodingName()
	{
		return StringTable.GetString(1246036304);
	}

	public byte[] Encode(byte[] input, int offset, int length)
	{
		if (!forWrapping)
			throw new InvalidOperationException(StringTable.GetString(1246036170));

		byte[] keyToWrap = new byte[length];
		Array.Copy(input, offset, keyToWrap, 0, length);

		byte[] checksum = CalculateChecksum(keyToWrap);
		byte[] keyWithChecksum = new byte[keyToWrap.Length + checksum.Length];
		Array.Copy(keyToWrap, 0, keyWithChecksum, 0, keyToWrap.Length);
		Array.Copy(checksum, 0, keyWithChecksum, keyToWrap.Length, checksum.Length);

		int blockSize = cipher.Size();
		// Payload plus checksum must fill whole blocks. With an 8-byte block, a 24-byte key gives
		// 24 + 8 = 32 bytes, which is four blocks. A 20-byte key gives 28 bytes and is rejected.
		if (keyWithChecksum.Length % blockSize != 0)
			throw new InvalidOperationException(StringTable.GetString(1246036143));

		cipher.Initialize(true, keyWithIv);
		byte[] firstPass = new byte[keyWithChecksum.Length];
		for (int position = 0; position != keyWithChecksum.Length; position += blockSize)
			cipher.ProcessBlock(keyWithChecksum, position, firstPass, position);

		// The IV is prepended and every byte is reversed, so after Decode reverses back, the first
		// 8 bytes are the IV. For the 24-byte key this buffer is 8 + 32 = 40 bytes.
		byte[] result = new byte[iv.Length + firstPass.Length];
		Array.Copy(iv, 0, result, 0, iv.Length);
		Array.Copy(firstPass, 0, result, iv.Length, firstPass.Length);
		Array.Reverse(result);

		AesKey fixedKey = new AesKey(key, FixedIv);
		// The second pass encrypts in place under FixedIv, so the result keeps its length of 40
		// bytes in the example.
		cipher.Initialize(true, fixedKey);
		for (int position = 0; position != result.Length; position += blockSize)
			cipher.ProcessBlock(result, position, result, position);

		return result;
	}

	public byte[] Decode(byte[] input, int offset, int length)
	{
		if (forWrapping)
			throw new InvalidOperationException(StringTable.GetString(1246036108));
		if (input == null)
			throw new AuthenticationException(StringTable.GetString(1246036079));

		int blockSize = cipher.Size();
		// The input must be a whole number of blocks; a bad length fails as an authentication
		// error before any decryption.
		if (length % blockSize != 0)
			throw new AuthenticationException(StringTable.GetString(1246036046) + blockSize.ToString());

		AesKey fixedKey = new AesKey(key, FixedIv);
		cipher.Initialize(false, fixedKey);
		byte[] firstPass = new byte[length];
		for (int position = 0; position != firstPass.Length; position += blockSize)
			cipher.ProcessBlock(input, offset + position, firstPass, position);

		// Reversing restores the IV-first order that Encode built. The first 8 bytes then become
		// the IV for the inner pass.
		Array.Reverse(firstPass);
		iv = new byte[8];
		byte[] encrypted = new byte[firstPass.Length - 8];
		Array.Copy(firstPass, 0, iv, 0, 8);
		Array.Copy(firstPass, 8, encrypted, 0, firstPass.Length - 8);

		// The stored IV and key-with-IV are replaced by the ones read from this input.
		keyWithIv = new AesKey(key, iv);
		cipher.Initialize(false, keyWithIv);
		byte[] keyWithChecksum = new byte[encrypted.Length];
		for (int position = 0; position != keyWithChecksum.Length; position += blockSize)
			cipher.ProcessBlock(encrypted, position, keyWithChecksum, position);

		// The last 8 bytes are the checksum and the rest is the unwrapped key. The key is returned
		// only if the checksum recomputed over it matches.
		byte[] result = new byte[keyWithChecksum.Length - 8];
		byte[] checksum = new byte[8];
		Array.Copy(keyWithChecksum, 0, result, 0, keyWithChecksum.Length - 8);
		Array.Copy(keyWithChecksum, keyWithChecksum.Length - 8, checksum, 0, 8);

		if (!CheckChecksum(result, checksum))
			throw new AuthenticationException(StringTable.GetString(1246036012));

		return result;
	}

	/// <summary>
	/// The data is hashed and only the first 8 of the 20 digest bytes are kept.
	/// </summary>
	private byte[] CalculateChecksum(byte[] data)
	{
		digest.Write(data, 0, data.Length);
		digest.ReadBlock(digestBuffer, 0);
		byte[] checksum = new byte[8];
		Array.Copy(digestBuffer, 0, checksum, 0, 8);
		return checksum;
	}

	private bool CheckChecksum(byte[] data, byte[] checksum)
	{
		return ByteUtil.ConstantTimeEquals(CalculateChecksum(data), checksum);
	}
}
