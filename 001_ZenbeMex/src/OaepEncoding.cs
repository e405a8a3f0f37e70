/*
 * Builds and checks salted-hash signature blocks with a mask and a trailer byte. Message bytes
 * stream into the content digest. Write sets up the cipher and sizes the block from the key
 * modulus, and it must come before ToArray or TryWriteBytes because it sets emBits, block and the
 * random source. ToArray builds and encrypts a block; TryWriteBytes decrypts a signature and
 * checks it. mDash and block are scratch buffers reused across calls.
 */
using System;

internal sealed class OaepEncoding : IStreamBuffer
{
	private readonly IByteStream contentDigest;

	private readonly IByteStream hashDigest;

	private readonly IByteStream maskDigest;

	private readonly IStreamWriter2 cipher;

	private RandomSource3 random;

	private int hashLength;

	private int maskHashLength;

	private int saltLength;

	private bool hasFixedSalt;

	private int emBits;

	private byte[] salt;

	/// <summary>
	/// Holds 8 zero bytes, then the message hash, then the salt. For hash 32 and salt 32 it is 72
	/// bytes, with the hash at 8 and the salt at 40.
	/// </summary>
	private byte[] mDash;

	/// <summary>
	/// ToArray relies on the leading bytes of this block being zero. That holds because Write
	/// allocates it fresh and ToArray and TryWriteBytes clear it before returning.
	/// </summary>
	private byte[] block;

	private byte trailer;

	/// <summary>
	/// The salt length defaults to the digest's GetPosition value, which is also taken as the hash
	/// length.
	/// </summary>
	public OaepEncoding(IStreamWriter2 cipher, IByteStream digest)
		: this(cipher, digest, digest.GetPosition())
	{
	}

	public OaepEncoding(IStreamWriter2 cipher, IByteStream digest, int saltLength)
		: this(cipher, digest, saltLength, (byte)188)
	{
	}

	public OaepEncoding(IStreamWriter2 cipher, IByteStream digest, byte[] salt)
		: this(cipher, digest, digest, digest, salt.Length, salt, 188)
	{
	}

	public OaepEncoding(IStreamWriter2 cipher, IByteStream contentDigest, IByteStream maskDigest, int saltLength)
		: this(cipher, contentDigest, maskDigest, saltLength, 188)
	{
	}

	public OaepEncoding(IStreamWriter2 cipher, IByteStream contentDigest, IByteStream maskDigest, byte[] salt)
		: this(cipher, contentDigest, contentDigest, maskDigest, salt.Length, salt, 188)
	{
	}

	public OaepEncoding(IStreamWriter2 cipher, IByteStream digest, int saltLength, byte trailer)
		: this(cipher, digest, digest, saltLength, trailer)
	{
	}

	public OaepEncoding(IStreamWriter2 cipher, IByteStream contentDigest, IByteStream maskDigest, int saltLength, byte trailer)
		: this(cipher, contentDigest, contentDigest, maskDigest, saltLength, null, trailer)
	{
	}

	private OaepEncoding(IStreamWriter2 cipher, IByteStream contentDigest, IByteStream hashDigest, IByteStream maskDigest, int saltLength, byte[] salt, byte trailer)
	{
		this.cipher = cipher;
		this.contentDigest = contentDigest;
		this.hashDigest = hashDigest;
		this.maskDigest = maskDigest;
		hashLength = hashDigest.GetPosition();
		maskHashLength = maskDigest.GetPosition();
		this.saltLength = saltLength;
		hasFixedSalt = salt != null;
		if (hasFixedSalt)
		{
			this.salt = salt;
		}
		else
		{
			this.salt = new byte[saltLength];
		}
		mDash = new byte[8 + saltLength + hashLength];
		this.trailer = trailer;
	}

	public static OaepEncoding CreateRaw(IStreamWriter2 cipher, IByteStream digest)
	{
		// Raw variants feed content through a pass-through wrapper around the digest, while the
		// plain digest still hashes mDash.
		return new OaepEncoding(cipher, (IByteStream)StreamAdapter.CreatePassThrough(digest), digest, digest, digest.GetPosition(), null, 188);
	}

	public static OaepEncoding CreateRaw(IStreamWriter2 cipher, IByteStream digest, int saltLength)
	{
		return new OaepEncoding(cipher, (IByteStream)StreamAdapter.CreatePassThrough(digest), digest, digest, saltLength, null, 188);
	}

	public static OaepEncoding CreateRaw(IStreamWriter2 cipher, IByteStream digest, IByteStream maskDigest, int saltLength, byte trailer)
	{
		return new OaepEncoding(cipher, (IByteStream)StreamAdapter.CreatePassThrough(digest), digest, maskDigest, saltLength, null, trailer);
	}

	public static OaepEncoding CreateRaw(IStreamWriter2 cipher, IByteStream digest, IByteStream maskDigest, byte[] salt, byte trailer)
	{
		return new OaepEncoding(cipher, (IByteStream)StreamAdapter.CreatePassThrough(digest), digest, maskDigest, salt.Length, salt, trailer);
	}

	public string ReadString()
	{
		return maskDigest.GetText() + StringTable2.Lookup(-2077784712);
	}

	public void Write(bool forSigning, ICipherParameters parameters)
	{
		// Random-carrying parameters are unwrapped. Without them, signing gets a new random source
		// and verifying gets none.
		CipherParameters2 withRandom = parameters as CipherParameters2;
		if (withRandom != null)
		{
			parameters = withRandom.GetParameters();
			random = withRandom.GetRandom();
			cipher.Initialize(forSigning, withRandom);
		}
		else
		{
			random = (forSigning ? KeyFactory.CreateRandom() : null);
			cipher.Initialize(forSigning, parameters);
		}
		BlindingParameters blinding = parameters as BlindingParameters;
		KeyParameters2 key;
		if (blinding != null)
		{
			key = blinding.GetPublicKey();
		}
		else
		{
			key = (KeyParameters2)parameters;
		}
		// For a 2048-bit modulus, emBits is 2047 and the block is 256 bytes.
		emBits = key.GetModulus().GetBitLength() - 1;
		// The block must fit the hash, the salt and 9 more bits. With hash 32 and salt 32, emBits
		// must be at least 521.
		if (emBits < 8 * hashLength + 8 * saltLength + 9)
		{
			throw new ArgumentException(StringTable2.Lookup(-2077784733));
		}
		block = new byte[(emBits + 7) / 8];
	}

	private void ClearBlock(byte[] data)
	{
		Array.Clear(data, 0, data.Length);
	}

	public void WriteByte(byte value)
	{
		contentDigest.WriteByte(value);
	}

	public void WriteBytes(byte[] data, int offset, int length)
	{
		contentDigest.WriteChunk(data, offset, length);
	}

	public int GetLength()
	{
		return cipher.GetOutputSize();
	}

	public byte[] ToArray()
	{
		// The content digest must report exactly hashLength, or InvalidOperationException is
		// thrown.
		if (contentDigest.GetPosition() != hashLength)
		{
			throw new InvalidOperationException();
		}
		contentDigest.ReadInto(mDash, mDash.Length - hashLength - saltLength);
		// Without a fixed salt, a fresh random salt is drawn for each block. This uses the random
		// source that Write sets only for signing.
		if (saltLength != 0)
		{
			if (!hasFixedSalt)
			{
				random.NextBytes(salt);
			}
			salt.CopyTo(mDash, mDash.Length - saltLength);
		}
		byte[] array = new byte[hashLength];
		hashDigest.WriteChunk(mDash, 0, mDash.Length);
		hashDigest.ReadInto(array, 0);
		// Layout before masking: zeros, a 1 byte at length minus salt minus hash minus 2, the
		// salt, then H (the hash of mDash), with the trailer byte last.
		block[block.Length - saltLength - 1 - hashLength - 1] = 1;
		salt.CopyTo(block, block.Length - saltLength - hashLength - 1);
		// Only the bytes before H are masked, and the mask is derived from H itself.
		byte[] array2 = MaskGenerator(array, 0, array.Length, block.Length - hashLength - 1);
		for (int i = 0; i != array2.Length; i++)
		{
			block[i] ^= array2[i];
		}
		array.CopyTo(block, block.Length - hashLength - 1);
		// Clears the top (8 × length − emBits) bits of the first byte. For 256 bytes and emBits
		// 2047, the mask is 0x7F.
		uint num = (uint)(255 >> block.Length * 8 - emBits);
		block[0] &= (byte)num;
		block[block.Length - 1] = trailer;
		byte[] result = cipher.Process(block, 0, block.Length);
		ClearBlock(block);
		return result;
	}

	public bool TryWriteBytes(byte[] signature)
	{
		if (contentDigest.GetPosition() != hashLength)
		{
			throw new InvalidOperationException();
		}
		contentDigest.ReadInto(mDash, mDash.Length - hashLength - saltLength);
		byte[] array = cipher.Process(signature, 0, signature.Length);
		ByteArrayHelper.Fill(block, 0, block.Length - array.Length, 0);
		array.CopyTo(block, block.Length - array.Length);
		uint num = (uint)(255 >> block.Length * 8 - emBits);
		// The block is rejected at once if any excess high bit is set or the last byte is not the
		// trailer.
		if (block[0] != (byte)(block[0] & num) || block[block.Length - 1] != trailer)
		{
			ClearBlock(block);
			return false;
		}
		// The mask is regenerated from the H bytes found in the block, mirroring ToArray. Every
		// byte before the 1 separator must then be zero.
		byte[] array2 = MaskGenerator(block, block.Length - hashLength - 1, hashLength, block.Length - hashLength - 1);
		for (int i = 0; i != array2.Length; i++)
		{
			block[i] ^= array2[i];
		}
		block[0] &= (byte)num;
		for (int j = 0; j != block.Length - hashLength - saltLength - 2; j++)
		{
			if (block[j] != 0)
			{
				ClearBlock(block);
				return false;
			}
		}
		if (block[block.Length - hashLength - saltLength - 2] != 1)
		{
			ClearBlock(block);
			return false;
		}
		// The salt for the recomputed hash is the fixed salt when one is configured, otherwise the
		// salt recovered from the block.
		if (hasFixedSalt)
		{
			Array.Copy(salt, 0, mDash, mDash.Length - saltLength, saltLength);
		}
		else
		{
			Array.Copy(block, block.Length - saltLength - hashLength - 1, mDash, mDash.Length - saltLength, saltLength);
		}
		// The recomputed hash fills the tail of mDash and is compared byte by byte with H in the
		// block.
		hashDigest.WriteChunk(mDash, 0, mDash.Length);
		hashDigest.ReadInto(mDash, mDash.Length - hashLength);
		int num2 = block.Length - hashLength - 1;
		for (int l = mDash.Length - hashLength; l != mDash.Length; l++)
		{
			if ((block[num2] ^ mDash[l]) != 0)
			{
				ClearBlock(mDash);
				ClearBlock(block);
				return false;
			}
			num2++;
		}
		ClearBlock(mDash);
		ClearBlock(block);
		return true;
	}

	public void Flush()
	{
		contentDigest.Flush();
	}

	private void WriteCounter(int counter, byte[] output)
	{
		// Big-endian, so counter 1 becomes 00 00 00 01.
		output[0] = (byte)((uint)counter >> 24);
		output[1] = (byte)((uint)counter >> 16);
		output[2] = (byte)((uint)counter >> 8);
		output[3] = (byte)counter;
	}

	/// <summary>
	/// When the mask digest can be read as a stream, maskLength bytes are read directly after
	/// feeding it the input. Otherwise the counter method is used.
	/// </summary>
	private byte[] MaskGenerator(byte[] input, int offset, int length, int maskLength)
	{
		if (maskDigest is IByteStreamReader reader)
		{
			byte[] array = new byte[maskLength];
			maskDigest.WriteChunk(input, offset, length);
			reader.ReadChunk(array, 0, array.Length);
			return array;
		}
		return MaskGeneratorFunction1(input, offset, length, maskLength);
	}

	private byte[] MaskGeneratorFunction1(byte[] input, int offset, int length, int maskLength)
	{
		byte[] array = new byte[maskLength];
		byte[] array2 = new byte[maskHashLength];
		byte[] array3 = new byte[4];
		int num = 0;
		maskDigest.Flush();
		// Each output block is the hash of the input followed by a 4-byte counter. For maskLength
		// 223 and a 32-byte hash, counters 0 to 5 fill 192 bytes and counter 6 supplies the last
		// 31.
		for (; num < maskLength / maskHashLength; num++)
		{
			WriteCounter(num, array3);
			maskDigest.WriteChunk(input, offset, length);
			maskDigest.WriteChunk(array3, 0, array3.Length);
			maskDigest.ReadInto(array2, 0);
			array2.CopyTo(array, num * maskHashLength);
		}
		if (num * maskHashLength < maskLength)
		{
			WriteCounter(num, array3);
			maskDigest.WriteChunk(input, offset, length);
			maskDigest.WriteChunk(array3, 0, array3.Length);
			maskDigest.ReadInto(array2, 0);
			Array.Copy(array2, 0, array, num * maskHashLength, array.Length - num * maskHashLength);
		}
		return array;
	}
}
