/*
 * Signs and verifies with message recovery: the first message bytes, up to messageBuffer's
 * capacity, are held for embedding in the signature block, and later bytes go only into the
 * digest. Configure must run first; it sets up the asymmetric engine, sizes the block from the key
 * and calls Finish. Sign hashes the bit length, the embedded bytes, the hash of the rest and a
 * salt, then masks the block with a counter mask seeded by that hash. Verify either parses the
 * signature itself or reuses preSignature and preBlock left by ParseBlock.
 */
using Aspose.Cells.GridDesktop;
using System;

internal sealed class Iso9796Signer : EngineBase, ByteSink
{
	private BlockCipher digest;

	private ICipherTransform cipher;

	private RandomSource3 random;

	private byte[] standardSalt;

	private int hashLength;

	private int trailer;

	private int keyBits;

	private byte[] block;

	private byte[] messageBuffer;

	private int messageLength;

	private readonly int saltLength;

	private bool fullMessage;

	private byte[] recoveredMessage;

	private byte[] preSignature;

	private byte[] preBlock;

	private int preMessageStart;

	private int preTrailerLength;

	public Iso9796Signer(ICipherTransform engine, BlockCipher hash, int saltLen, bool implicitTrailer)
	{
		cipher = engine;
		digest = hash;
		hashLength = hash.Length();
		saltLength = saltLen;
		if (implicitTrailer)
		{
			// Implicit trailer means one closing 188 byte; otherwise a two-byte trailer comes from
			// DigestHelper.kdq, and the constructor throws when DigestHelper.kdr reports true for
			// the hash.
			trailer = 188;
			return;
		}
		if (DigestHelper.kdr(hash))
		{
			throw new ArgumentException(StringPool.Lookup(-188379801), StringPool.Lookup(-188379780));
		}
		trailer = DigestHelper.kdq(hash);
	}

	public byte[] GetRecoveredMessage()
	{
		return recoveredMessage;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string Description()
	{
		return digest.Description() + StringPool.Lookup(-188379839);
	}

	public void Configure(bool forSigning, CipherParameters parameters)
	{
		KeyHolder keyHolder;
		standardSalt = null;
		if (parameters is AuthOptionsWrapper)
		{
			AuthOptionsWrapper obj = (AuthOptionsWrapper)parameters;
			keyHolder = (KeyHolder)obj.zbc();
			bool flag = forSigning;
			if (flag)
			{
				random = obj.zbb();
			}
		}
		else
		{
			if (parameters is BufferSegment)
			{
				// A BufferSegment carries a fixed salt, accepted only for signing and only when
				// its length equals saltLength.
				if (!forSigning)
				{
					throw new ArgumentException(StringPool.Lookup(-188379809), StringPool.Lookup(-188379889));
				}
				BufferSegment segment = (BufferSegment)parameters;
				keyHolder = (KeyHolder)segment.GetInner();
				standardSalt = segment.GetBuffer();
				if (standardSalt.Length != saltLength)
				{
					throw new ArgumentException(StringPool.Lookup(-188379888));
				}
			}
			else
			{
				keyHolder = (KeyHolder)parameters;
				bool flag = forSigning;
				if (flag)
				{
					random = new RandomSource3();
				}
			}
		}
		cipher.Apply(forSigning, (CipherParameters)keyHolder);
		keyBits = keyHolder.abmy().anwa();
		block = new byte[(keyBits + 7) / 8];
		bool flag2 = trailer == 188;
		if (flag2)
		{
			// Room for embedded bytes after the hash, the salt, one 01 separator byte and the
			// trailer; e.g. 128 - 20 - 20 - 1 - 1 = 86 with a 20-byte hash, 20-byte salt and
			// one-byte trailer.
			messageBuffer = new byte[block.Length - digest.Length() - saltLength - 1 - 1];
		}
		else
		{
			messageBuffer = new byte[block.Length - digest.Length() - saltLength - 1 - 2];
		}
		Finish();
	}

	private bool IsSameAs(byte[] a, byte[] b)
	{
		// True only when messageLength equals b's length and every byte matches; all bytes are
		// checked without stopping early.
		bool result = messageLength == b.Length;
		bool flag = result;
		if (flag)
		{
			bool flag2 = true;
			for (int i = 0; i != b.Length; i++)
			{
				bool flag3 = a[i] != b[i];
				if (flag3)
				{
					flag2 = false;
				}
			}
			result = flag2;
		}
		return result;
	}

	private void ClearBlock(byte[] data)
	{
		Array.Clear(data, 0, data.Length);
	}

	public void ParseBlock(byte[] signature)
	{
		// The engine output can be shorter than the key's byte length, so it is right-aligned in a
		// zeroed full-length array.
		byte[] array = cipher.Transform(signature, 0, signature.Length);
		bool flag = array.Length < (keyBits + 7) / 8;
		if (flag)
		{
			byte[] array2 = new byte[(keyBits + 7) / 8];
			Array.Copy(array, 0, array2, array2.Length - array.Length, array.Length);
			ClearBlock(array);
			array = array2;
		}
		// A last byte of 188 means a one-byte trailer; any other ending is read as a two-byte
		// trailer that must equal the digest's value.
		bool flag2 = (array[array.Length - 1] & 255 ^ 188) == 0;
		int num;
		if (flag2)
		{
			num = 1;
		}
		else
		{
			int num2 = ((int)array[array.Length - 2] & 255) << 8 | (int)array[array.Length - 1] & 255;
			bool flag3 = DigestHelper.kdr(digest);
			if (flag3)
			{
				throw new ArgumentException(StringPool.Lookup(-188379652));
			}
			bool flag4 = num2 != DigestHelper.kdq(digest);
			if (flag4)
			{
				throw new InvalidOperationException(StringPool.Lookup(-188379685) + num2.ToString());
			}
			num = 2;
		}
		byte[] array3 = new byte[hashLength];
		digest.CopyTo(array3, 0);
		// H sits just before the trailer and seeds the mask for every byte before it; with a
		// 128-byte block, 20-byte hash and one-byte trailer, H is bytes 107-126 and the mask
		// covers 0-106.
		byte[] array4 = MaskGenerator(array, array.Length - hashLength - num, hashLength, array.Length - hashLength - num);
		for (int i = 0; i != array4.Length; i++)
		{
			array[i] ^= array4[i];
		}
		array[0] &= 127;
		// Skips zero padding up to the 01 separator; num3 ends one past it, at the first embedded
		// byte.
		int num3 = 0;
		while (num3 < array.Length)
		{
			bool flag5 = array[num3++] == 1;
			if (flag5)
			{
				break;
			}
		}
		// With no separator the block is zeroed and the length computed below is negative, so the
		// allocation throws, which Verify turns into false.
		bool flag6 = num3 >= array.Length;
		if (flag6)
		{
			ClearBlock(array);
		}
		// A separator past index 0 means padding precedes it: 10 embedded bytes put it at index
		// 76, while a full 86-byte buffer puts it at index 0 and leaves this false.
		fullMessage = (num3 > 1);
		recoveredMessage = new byte[array4.Length - num3 - saltLength];
		Array.Copy(array, num3, recoveredMessage, 0, recoveredMessage.Length);
		// Setting preSignature makes later AppendByte and AppendBytes calls send every byte to the
		// digest, so the recovered bytes stand as the embedded part.
		recoveredMessage.CopyTo(messageBuffer, 0);
		preSignature = signature;
		preBlock = array;
		preMessageStart = num3;
		preTrailerLength = num;
	}

	public void AppendByte(byte input)
	{
		bool flag = preSignature == null && messageLength < messageBuffer.Length;
		if (flag)
		{
			int num = messageLength;
			messageLength = num + 1;
			messageBuffer[num] = input;
		}
		else
		{
			digest.WriteByte(input);
		}
	}

	public void AppendBytes(byte[] input, int offset, int count)
	{
		bool flag = preSignature == null;
		if (flag)
		{
			while (count > 0 && messageLength < messageBuffer.Length)
			{
				AppendByte(input[offset]);
				offset++;
				count--;
			}
		}
		bool flag2 = count > 0;
		if (flag2)
		{
			digest.WriteBytes(input, offset, count);
		}
	}

	public void Finish()
	{
		// Resets the digest, wipes every per-message buffer and drops any pending ParseBlock
		// result; Configure calls this too.
		digest.Flush();
		messageLength = 0;
		bool flag = messageBuffer != null;
		if (flag)
		{
			ClearBlock(messageBuffer);
		}
		bool flag2 = recoveredMessage != null;
		if (flag2)
		{
			ClearBlock(recoveredMessage);
			recoveredMessage = null;
		}
		fullMessage = false;
		bool flag3 = preSignature != null;
		if (flag3)
		{
			preSignature = null;
			ClearBlock(preBlock);
			preBlock = null;
		}
	}

	public byte[] Sign()
	{
		byte[] array = new byte[digest.Length()];
		digest.CopyTo(array, 0);
		byte[] array2 = new byte[8];
		// Bit length of the embedded part as 8 big-endian bytes, e.g. 10 bytes gives 80.
		WriteInt64((long)(messageLength * 8), array2);
		digest.WriteBytes(array2, 0, array2.Length);
		digest.WriteBytes(messageBuffer, 0, messageLength);
		digest.WriteBytes(array, 0, array.Length);
		byte[] array3;
		if (standardSalt != null)
		{
			array3 = standardSalt;
		}
		else
		{
			array3 = new byte[saltLength];
			random.NextBytes(array3);
		}
		digest.WriteBytes(array3, 0, array3.Length);
		byte[] array4 = new byte[digest.Length()];
		digest.CopyTo(array4, 0);
		int num = 2;
		bool flag = trailer == 188;
		if (flag)
		{
			num = 1;
		}
		// Separator position chosen so message, salt, H and trailer end exactly at the block end:
		// 128 - 10 - 20 - 20 - 1 - 1 = 76, message 77-86, salt 87-106, H 107-126.
		int num2 = block.Length - messageLength - array3.Length - hashLength - num - 1;
		block[num2] = 1;
		Array.Copy(messageBuffer, 0, block, num2 + 1, messageLength);
		Array.Copy(array3, 0, block, num2 + 1 + messageLength, array3.Length);
		byte[] array5 = MaskGenerator(array4, 0, array4.Length, block.Length - hashLength - num);
		int num3 = 0;
		while (num3 != array5.Length)
		{
			block[num3] ^= array5[num3];
			num3++;
		}
		Array.Copy(array4, 0, block, block.Length - hashLength - num, hashLength);
		bool flag2 = trailer == 188;
		if (flag2)
		{
			block[block.Length - 1] = 188;
		}
		else
		{
			block[block.Length - 2] = (byte)((uint)trailer >> 8);
			block[block.Length - 1] = (byte)trailer;
		}
		block[0] &= 127;
		byte[] result = cipher.Transform(block, 0, block.Length);
		ClearBlock(messageBuffer);
		ClearBlock(block);
		messageLength = 0;
		return result;
	}

	public bool Verify(byte[] signature)
	{
		bool result;
		byte[] array = new byte[hashLength];
		digest.CopyTo(array, 0);
		int num = 0;
		// Any exception while parsing counts as a failed check; an already parsed signature must
		// be the one passed here, or this throws.
		if (preSignature == null)
		{
			try
			{
				ParseBlock(signature);
			}
			catch (Exception)
			{
				return false;
			}
		}
		else
		{
			bool flag = !ByteUtil.mha(preSignature, signature);
			if (flag)
			{
				throw new InvalidOperationException(StringPool.Lookup(-188379757));
			}
		}
		byte[] array2 = preBlock;
		num = preMessageStart;
		int num2 = preTrailerLength;
		preSignature = null;
		preBlock = null;
		byte[] array3 = new byte[8];
		WriteInt64((long)(recoveredMessage.Length * 8), array3);
		digest.WriteBytes(array3, 0, array3.Length);
		bool flag2 = recoveredMessage.Length != 0;
		if (flag2)
		{
			digest.WriteBytes(recoveredMessage, 0, recoveredMessage.Length);
		}
		digest.WriteBytes(array, 0, array.Length);
		bool flag3 = standardSalt != null;
		if (flag3)
		{
			digest.WriteBytes(standardSalt, 0, standardSalt.Length);
		}
		else
		{
			// Without a fixed salt, the salt is read from the block right after the recovered
			// message.
			digest.WriteBytes(array2, num + recoveredMessage.Length, saltLength);
		}
		byte[] array4 = new byte[digest.Length()];
		digest.CopyTo(array4, 0);
		int num3 = array2.Length - num2 - array4.Length;
		bool flag4 = true;
		for (int i = 0; i != array4.Length; i++)
		{
			bool flag5 = array4[i] != array2[num3 + i];
			if (flag5)
			{
				flag4 = false;
			}
		}
		ClearBlock(array2);
		ClearBlock(array4);
		bool flag6 = !flag4;
		if (flag6)
		{
			fullMessage = false;
			messageLength = 0;
			ClearBlock(recoveredMessage);
			result = false;
		}
		else
		{
			// Embedded bytes the caller appended itself must equal the recovered ones.
			bool flag7 = messageLength != 0 && !IsSameAs(messageBuffer, recoveredMessage);
			if (flag7)
			{
				messageLength = 0;
				ClearBlock(messageBuffer);
				result = false;
			}
			else
			{
				messageLength = 0;
				ClearBlock(messageBuffer);
				result = true;
			}
		}
		return result;
	}

	public bool IsMessageRecovered()
	{
		return fullMessage;
	}

	private void WriteInt32(int value, byte[] output)
	{
		output[0] = (byte)((uint)value >> 24);
		output[1] = (byte)((uint)value >> 16);
		output[2] = (byte)((uint)value >> 8);
		output[3] = (byte)value;
	}

	private void WriteInt64(long value, byte[] output)
	{
		output[0] = (byte)((ulong)value >> 56);
		output[1] = (byte)((ulong)value >> 48);
		output[2] = (byte)((ulong)value >> 40);
		output[3] = (byte)((ulong)value >> 32);
		output[4] = (byte)((ulong)value >> 24);
		output[5] = (byte)((ulong)value >> 16);
		output[6] = (byte)((ulong)value >> 8);
		output[7] = (byte)value;
	}

	/// <summary>
	/// Concatenates hashes of seed followed by a 4-byte big-endian counter 0, 1, 2 and so on;
	/// length 107 with a 20-byte hash uses counters 0-4 for 100 bytes and counter 5 for the last 7.
	/// The do-while copies one full hash first, so length must be at least hashLength.
	/// </summary>
	private byte[] MaskGenerator(byte[] seed, int seedOffset, int seedLength, int length)
	{
		byte[] result = new byte[length];
		byte[] array = new byte[hashLength];
		byte[] array2 = new byte[4];
		int num = 0;
		digest.Flush();
		do
		{
			WriteInt32(num, array2);
			digest.WriteBytes(seed, seedOffset, seedLength);
			digest.WriteBytes(array2, 0, array2.Length);
			digest.CopyTo(array, 0);
			Array.Copy(array, 0, result, num * hashLength, hashLength);
		}
		while (++num < length / hashLength);
		bool flag = num * hashLength < length;
		if (flag)
		{
			WriteInt32(num, array2);
			digest.WriteBytes(seed, seedOffset, seedLength);
			digest.WriteBytes(array2, 0, array2.Length);
			digest.CopyTo(array, 0);
			Array.Copy(array, 0, result, num * hashLength, result.Length - num * hashLength);
		}
		return result;
	}
}
