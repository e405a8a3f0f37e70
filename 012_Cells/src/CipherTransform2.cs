/*
 * Encrypts or decrypts a byte block with a derived key stream and authenticates it with an
 * appended MAC tag. Initialize records the direction and three parameter sets. Transform enqueues
 * the private parameters, turns the BigNumber2 from queue.Peek(publicParameters) into seed bytes,
 * passes them to Encrypt or Decrypt, and wipes them afterwards. Both paths draw one key stream
 * from the engine and split it into a cipher part and a MAC key. The MAC covers the ciphertext
 * followed by keyParameters.ayea(). Without a StreamCipherEngine the cipher part is XORed
 * directly; with one, it keys that engine.
 */
using System;

internal sealed class CipherTransform2
{
	private readonly IMessageQueue queue;

	private readonly BlockStreamBase engine;

	private readonly BlockCipher3 mac;

	private readonly StreamCipherEngine streamCipher;

	/// <summary>
	/// Sized to the MAC output length; Decrypt writes the computed tag here before comparing, so
	/// the buffer is reused on every call.
	/// </summary>
	private readonly byte[] macBuffer;

	private bool forEncryption;

	private CipherParameters privateParameters;

	private CipherParameters publicParameters;

	/// <summary>
	/// Initialize casts its fourth argument to this type, and both transform paths read it, so
	/// Initialize must run before Transform.
	/// </summary>
	private CipherParameters2 keyParameters;

	public CipherTransform2(IMessageQueue a, BlockStreamBase b, BlockCipher3 e)
	{
		queue = a;
		engine = b;
		mac = e;
		macBuffer = new byte[e.kiv()];
	}

	public CipherTransform2(IMessageQueue a, BlockStreamBase b, BlockCipher3 e, StreamCipherEngine g)
	{
		queue = a;
		engine = b;
		mac = e;
		macBuffer = new byte[e.kiv()];
		streamCipher = g;
	}

	public void Initialize(bool encrypt, CipherParameters a, CipherParameters b, CipherParameters e)
	{
		forEncryption = encrypt;
		privateParameters = a;
		publicParameters = b;
		keyParameters = (CipherParameters2)e;
	}

	private byte[] Decrypt(byte[] a, int b, int e, byte[] g)
	{
		int num;
		byte[] array = null;
		int num2;
		KeyBytes efa2 = null;
		CipherInput input = new CipherInput(g, keyParameters.aydz());
		num2 = keyParameters.ayeb();
		engine.rry(input);
		// The input length e includes the trailing tag, so a shorter input cannot hold one and is
		// rejected.
		if (e < mac.kiv())
		{
			throw new CryptoException2(StringPool.Lookup(-188396834));
		}
		e -= mac.kiv();
		if (streamCipher == null)
		{
			// The key stream is e + num2/8 bytes: the first e bytes are XORed and the rest key the
			// MAC. Example: a 40-byte input with a 20-byte MAC leaves e = 20; with num2 = 128 the
			// stream is 36 bytes, where bytes 0–19 decrypt and bytes 20–35 key the MAC.
			byte[] array2 = GenerateKeyStream(input, e + num2 / 8);
			array = new byte[e];
			for (num = 0; num != e; num++)
			{
				array[num] = (byte)(a[b + num] ^ array2[num]);
			}
			efa2 = new KeyBytes(array2, e, num2 / 8);
		}
		else
		{
			// Here the first GetExtraLength()/8 bytes key the stream cipher (false selects
			// decryption), and the next num2/8 bytes key the MAC.
			int macSize = ((SizedBlobRecord)(object)keyParameters).GetExtraLength();
			byte[] array3 = GenerateKeyStream(input, macSize / 8 + num2 / 8);
			streamCipher.mjs(false, new KeyBytes(array3, 0, macSize / 8));
			array = streamCipher.mjt(a, b, e);
			efa2 = new KeyBytes(array3, macSize / 8, num2 / 8);
		}
		// The tag computed into macBuffer is compared with the bytes right after the ciphertext,
		// at offset b + e. A mismatch throws, so no plaintext is returned.
		byte[] array4 = keyParameters.ayea();
		mac.kiu(efa2);
		mac.kiu(a, b, e);
		mac.kiu(array4, 0, array4.Length);
		mac.kiu(macBuffer, 0);
		b += e;
		if (!ByteUtil.mhc(ByteUtil.mhc(a, b, b + macBuffer.Length), macBuffer))
		{
			throw new CryptoException2(StringPool.Lookup(-188396917));
		}
		return array;
	}

	private byte[] Encrypt(byte[] a, int b, int e, byte[] g)
	{
		byte[] array = null;
		int num;
		int num2;
		int num3;
		int num4;
		KeyBytes efa2 = null;
		CipherInput input = new CipherInput(g, keyParameters.aydz());
		num = 0;
		num4 = keyParameters.ayeb();
		if (streamCipher == null)
		{
			byte[] array2 = GenerateKeyStream(input, e + num4 / 8);
			// The output reserves mac.kiv() bytes after the ciphertext, and num marks the offset
			// where the final MAC call writes the tag.
			array = new byte[e + mac.kiv()];
			num = e;
			for (num2 = 0; num2 != e; num2++)
			{
				array[num2] = (byte)(a[b + num2] ^ array2[num2]);
			}
			efa2 = new KeyBytes(array2, e, num4 / 8);
		}
		else
		{
			int macSize = ((SizedBlobRecord)(object)keyParameters).GetExtraLength();
			byte[] array3 = GenerateKeyStream(input, macSize / 8 + num4 / 8);
			streamCipher.mjs(true, new KeyBytes(array3, 0, macSize / 8));
			// mjs(e) sizes the buffer, and the process and final calls return the bytes they
			// wrote. Only that total is copied into the result and covered by the MAC.
			num = streamCipher.mjs(e);
			byte[] array4 = new byte[num];
			num3 = streamCipher.mjs(a, b, e, array4, 0);
			num3 += streamCipher.mjs(array4, num3);
			array = new byte[num3 + mac.kiv()];
			num = num3;
			Array.Copy(array4, 0, array, 0, num3);
			efa2 = new KeyBytes(array3, macSize / 8, num4 / 8);
		}
		byte[] iV = keyParameters.ayea();
		mac.kiu(efa2);
		mac.kiu(array, 0, num);
		mac.kiu(iV, 0, iV.Length);
		mac.kiu(array, num);
		return array;
	}

	private byte[] GenerateKeyStream(CipherInput a, int b)
	{
		byte[] array = new byte[b];
		// The engine is reinitialised with the input before each fill, so every call starts the
		// stream from the same seed.
		engine.rry(a);
		engine.rry(array, 0, array.Length);
		return array;
	}

	public byte[] Transform(byte[] a, int b, int e)
	{
		byte[] result;
		queue.Enqueue(privateParameters);
		BigNumber2 key = queue.Peek(publicParameters);
		byte[] keyBytes = FieldSize.baxz(queue.GetPendingCount(), key);
		try
		{
			byte[] array = (forEncryption ? Encrypt(a, b, e, keyBytes) : Decrypt(a, b, e, keyBytes));
			result = array;
		}
		finally
		{
			// Runs whether the transform returns or throws (for example on a tag mismatch), so the
			// seed bytes are always cleared.
			Array.Clear(keyBytes, 0, keyBytes.Length);
		}
		return result;
	}
}
