internal sealed partial class CcmCryptoTransform : ILayoutIndexer, IBinaryChannel
{
	/// <summary>
	/// Keyed first with the caller's key only to derive subkeys, then rekeyed with the derived
	/// encryption key for keystream and tag blocks.
	/// </summary>
	private readonly IStreamDecoder cipher;

	/// <summary>
	/// DeriveKeys hands it the prepared hash key through WriteToken; HashBlock passes tagState to
	/// WriteRaw after each XOR.
	/// </summary>
	private readonly ITokenWriter multiplier;

	/// <summary>
	/// The AAD byte total from GetBytesProcessed becomes the AAD bit length in HashLengths.
	/// </summary>
	private readonly BlockCounter aadCounter;

	/// <summary>
	/// Encryption feeds it plaintext as it is written; decryption feeds it plaintext only after
	/// decrypting in DecryptPlain.
	/// </summary>
	private readonly BlockCounter dataCounter;

	private CcmBufferStream plainStream;

	/// <summary>
	/// Exists only while decrypting; ResetStreams leaves it null when encrypting.
	/// </summary>
	private CcmBufferStream encryptedStream;

	private bool forEncryption;

	/// <summary>
	/// ResetStreams replays these bytes into aadCounter, so they come before any AAD written later.
	/// </summary>
	private byte[] initialAad;

	private byte[] nonce;

	/// <summary>
	/// Bit flags: InitializedFlag is set by DeriveKeys, and AadCompleteFlag is set on the first
	/// data call and cleared by ResetStreams.
	/// </summary>
	private int state;

	/// <summary>
	/// Running hash accumulator for one message; ResetStreams zeroes it.
	/// </summary>
	internal readonly byte[] tagState = new byte[BlockSize];

	internal readonly byte[] workBuffer = new byte[BlockSize];

	private static readonly int BlockSize = 16;

	private static readonly int HalfBlockSize = BlockSize >> 1;

	private static readonly int NonceLength = 12;

	/// <summary>
	/// Upper bound on buffered bytes; decryption allows BlockSize more to hold the trailing tag.
	/// </summary>
	private static readonly int MaxDataLength = 2147483639 - BlockSize;

	private static readonly byte HighBitMask = 128;

	/// <summary>
	/// MultiplyX XORs this into byte 0 when a set bit shifts out of the last byte.
	/// </summary>
	private static readonly byte ReductionByte = 225;

	private static readonly int InitializedFlag = 1;

	private static readonly int AadCompleteFlag = 2;

	public CcmCryptoTransform()
		: this(DefaultSettingsFactory.CreateDefaultSettings())
	{
	}

	public CcmCryptoTransform(IStreamDecoder cipher)
		: this(cipher, null)
	{
	}

	[System.Obsolete("Will be removed")]
	public CcmCryptoTransform(IStreamDecoder cipher, ITokenWriter multiplier)
	{
		// Key derivation, counter layout and tag size all assume 16-byte blocks.
		if (cipher.Size() != BlockSize)
		{
			throw new System.ArgumentException(StringTable.Get(1246156605) + BlockSize + StringTable.Get(1247084107));
		}
		if (multiplier == null)
		{
			multiplier = TokenWriterFactory.CreateDefault();
		}
		this.cipher = cipher;
		this.multiplier = multiplier;
		aadCounter = new BlockCounter(this);
		dataCounter = new BlockCounter(this);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public IStreamDecoder GetEntry()
	{
		return cipher;
	}

	public int GetIndex()
	{
		return cipher.Size();
	}

	/// <summary>
	/// Accepts either CcmParameters (AAD, nonce, key) or AesKey (IV as nonce, inner key); the nonce
	/// must be 12 bytes and the key 16 or 32 bytes, and anything else throws before any state
	/// changes.
	/// </summary>
	public void Configure(bool encrypting, ICipherParameters2 parameters)
	{
		byte[] aad = null;
		byte[] nonceBytes;
		KeyMaterial6 key;
		if (parameters is CcmParameters ccmParameters)
		{
			aad = ccmParameters.GetAssociatedText();
			nonceBytes = ccmParameters.GetNonce();
			key = ccmParameters.GetKey();
		}
		else
		{
			if (!(parameters is AesKey aesKey))
			{
				throw new System.ArgumentException(StringTable.Get(1246156553));
			}
			nonceBytes = aesKey.GetIV();
			key = (KeyMaterial6)aesKey.GetParameters();
		}
		if (nonceBytes.Length != NonceLength)
		{
			throw new System.ArgumentException(StringTable.Get(1246156518));
		}
		if (key == null)
		{
			throw new System.ArgumentException(StringTable.Get(1246156490));
		}
		int length = key.GetLength();
		// A 32-byte key makes DeriveKeys produce two more half-blocks of encryption key.
		if (length != BlockSize && length != BlockSize << 1)
		{
			throw new System.ArgumentException(StringTable.Get(1246156490));
		}
		forEncryption = encrypting;
		initialAad = aad;
		nonce = nonceBytes;
		// DeriveKeys reads the nonce field, so it must already be assigned; ResetStreams then
		// starts a fresh message and replays initialAad.
		DeriveKeys(key);
		ResetStreams();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string ReadString()
	{
		return cipher.AlgorithmName() + StringTable.Get(1246156472);
	}

	private void CheckAadStatus(int count)
	{
		if ((state & InitializedFlag) == 0)
		{
			throw new System.InvalidOperationException(StringTable.Get(1246156457));
		}
		if ((state & AadCompleteFlag) != 0)
		{
			throw new System.InvalidOperationException(StringTable.Get(1246156425));
		}
		// Adding 2^63 to both sides flips the sign bit, so this signed comparison acts as an
		// unsigned test of processed > MaxDataLength - count.
		if ((long)(aadCounter.GetBytesProcessed() + 9223372036854775808uL) > MaxDataLength - count + -9223372036854775808L)
		{
			throw new System.InvalidOperationException(StringTable.Get(1246156369));
		}
	}

	private void CheckDataStatus(int count)
	{
		if ((state & InitializedFlag) == 0)
		{
			throw new System.InvalidOperationException(StringTable.Get(1246156457));
		}
		// The first data call closes the AAD phase; any later WriteByte or WriteBytes throws until
		// the next reset.
		if ((state & AadCompleteFlag) == 0)
		{
			aadCounter.Complete();
			state |= AadCompleteFlag;
		}
		long limit = MaxDataLength;
		long length = plainStream.Length;
		if (!forEncryption)
		{
			limit += BlockSize;
			length = encryptedStream.Length;
		}
		// Same sign-flip trick as in CheckAadStatus: rejects when the buffered length exceeds
		// limit - count.
		if (length + -9223372036854775808L > limit - count + -9223372036854775808L)
		{
			throw new System.InvalidOperationException(StringTable.Get(1246156338));
		}
	}

	public void WriteByte(byte value)
	{
		CheckAadStatus(1);
		aadCounter.Update(value);
	}

	public void WriteBytes(byte[] buffer, int offset, int count)
	{
		ArgumentChecker.CheckDataLength(buffer, offset, count, StringTable.Get(1247082355));
		CheckAadStatus(count);
		aadCounter.Update(buffer, offset, count);
	}

	/// <summary>
	/// Always returns 0, because output, including the tag, is produced only by Read once the whole
	/// message is known.
	/// </summary>
	public int ReadInto(byte value, byte[] output, int outputOffset)
	{
		CheckDataStatus(1);
		// Encryption hashes plaintext as it arrives; decryption only buffers ciphertext, since its
		// plaintext is not known yet.
		if (forEncryption)
		{
			plainStream.WriteByte(value);
			dataCounter.Update(value);
		}
		else
		{
			encryptedStream.WriteByte(value);
		}
		return 0;
	}

	public int Copy(byte[] input, int inputOffset, int count, byte[] output, int outputOffset)
	{
		ArgumentChecker.CheckDataLength(input, inputOffset, count, StringTable.Get(1247082355));
		CheckDataStatus(count);
		if (forEncryption)
		{
			plainStream.Write(input, inputOffset, count);
			dataCounter.Update(input, inputOffset, count);
		}
		else
		{
			encryptedStream.Write(input, inputOffset, count);
		}
		return 0;
	}

	public int Read(byte[] output, int offset)
	{
		// Peek(0) gives the exact output size: plaintext plus tag when encrypting, or ciphertext
		// minus tag when decrypting.
		ArgumentChecker.CheckOutputLength(output, offset, Peek(0), StringTable.Get(1247080644));
		CheckDataStatus(0);
		if (forEncryption)
		{
			byte[] tag = CalculateTag();
			int result = BlockSize + EncryptPlain(tag, output, offset);
			// The tag follows the ciphertext: with 20 plaintext bytes, output[offset..offset+19]
			// holds ciphertext and output[offset+20..offset+35] the tag, and 36 is returned.
			System.Array.Copy(tag, 0, output, offset + System.Convert.ToInt32(plainStream.Length), BlockSize);
			// Each Read ends the message; key, nonce and initial AAD stay for the next one.
			ResetStreams();
			return result;
		}
		DecryptPlain();
		// Reached only when DecryptPlain found a matching tag; otherwise it threw first.
		int written = StreamUtilities.WriteTo(plainStream, output, offset);
		ResetStreams();
		return written;
	}

	public byte[] ReadBytes()
	{
		throw new System.InvalidOperationException();
	}

	public int Skip(int count)
	{
		return 0;
	}

	/// <summary>
	/// Encrypting with 20 buffered bytes and length 5 gives 41; decrypting with 40 buffered gives
	/// 24, and 16 or fewer gives 0.
	/// </summary>
	public int Peek(int length)
	{
		if (forEncryption)
		{
			return length + System.Convert.ToInt32(plainStream.Length) + BlockSize;
		}
		int total = length + System.Convert.ToInt32(encryptedStream.Length);
		if (total <= BlockSize)
		{
			return 0;
		}
		return total - BlockSize;
	}

	public void Flush()
	{
		ResetStreams();
	}

	/// <summary>
	/// Wipes the old plaintext bytes inside the stream's buffer before dropping it, resets both
	/// counters, zeroes tagState and clears only AadCompleteFlag, so the transform stays
	/// initialized.
	/// </summary>
	private void ResetStreams()
	{
		if (plainStream != null)
		{
			int count = System.Convert.ToInt32(plainStream.Length);
			System.Array.Clear(plainStream.GetBuffer(), 0, count);
			plainStream.SetLength(0L);
		}
		aadCounter.Reset();
		dataCounter.Reset();
		plainStream = new CcmBufferStream();
		encryptedStream = (forEncryption ? null : new CcmBufferStream());
		state &= ~AadCompleteFlag;
		ByteUtil.Fill(tagState, 0);
		if (initialAad != null)
		{
			aadCounter.Update(initialAad, 0, initialAad.Length);
		}
	}

	/// <summary>
	/// Runs counter-mode keystream over the buffered plaintext; the tag is computed first because
	/// it seeds the counter.
	/// </summary>
	private int EncryptPlain(byte[] tag, byte[] output, int offset)
	{
		byte[] buffer = plainStream.GetBuffer();
		int length = System.Convert.ToInt32(plainStream.Length);
		byte[] source = buffer;
		byte[] counter = ByteUtil.Clone(tag);
		// Setting the top bit of the tag's last byte forms the initial counter block.
		counter[BlockSize - 1] |= HighBitMask;
		byte[] mask = new byte[BlockSize];
		long remaining = length;
		int position = 0;
		while (remaining > 0)
		{
			cipher.ProcessBlock(counter, 0, mask, 0);
			// The last chunk may be partial: 20 bytes are processed as 16 and then 4.
			int chunk = (int)System.Math.Min(BlockSize, remaining);
			XorBlock(mask, source, position, chunk);
			System.Array.Copy(mask, 0, output, offset + position, chunk);
			remaining -= chunk;
			position += chunk;
			IncrementCounter(counter);
		}
		return length;
	}

	private void DecryptPlain()
	{
		byte[] buffer = encryptedStream.GetBuffer();
		int length = System.Convert.ToInt32(encryptedStream.Length);
		// Input shorter than one block cannot hold a tag, so it fails authentication at once.
		int remaining = length - BlockSize;
		if (remaining < 0)
		{
			throw new AuthenticationException(StringTable.Get(1246156312));
		}
		byte[] source = buffer;
		// The last 16 buffered bytes are the received tag, and everything before them is
		// ciphertext.
		byte[] expectedTag = ByteUtil.CopyRange(source, remaining, remaining + BlockSize);
		byte[] counter = ByteUtil.Clone(expectedTag);
		counter[BlockSize - 1] |= HighBitMask;
		byte[] mask = new byte[BlockSize];
		int position = 0;
		while (remaining > 0)
		{
			cipher.ProcessBlock(counter, 0, mask, 0);
			int chunk = System.Math.Min(BlockSize, remaining);
			XorBlock(mask, source, position, chunk);
			plainStream.Write(mask, 0, chunk);
			// Decrypted bytes are hashed here so that CalculateTag covers the plaintext, just as
			// on the encryption side.
			dataCounter.Update(mask, 0, chunk);
			remaining -= chunk;
			position += chunk;
			IncrementCounter(counter);
		}
		// Comparison is constant time; on mismatch Flush wipes the decrypted plaintext before
		// throwing, so Read never copies it out.
		if (!ByteUtil.ConstantTimeEquals(CalculateTag(), expectedTag))
		{
			Flush();
			throw new AuthenticationException(StringTable.Get(1246156291));
		}
	}

	/// <summary>
	/// Finishes the data hash, appends the lengths block, XORs the 12 nonce bytes into the first 12
	/// bytes of the result, clears the top bit of the last byte, and encrypts that block to give
	/// the tag.
	/// </summary>
	private byte[] CalculateTag()
	{
		dataCounter.Complete();
		byte[] polyVal = CompletePolyVal();
		byte[] result = new byte[BlockSize];
		for (int i = 0; i < NonceLength; i++)
		{
			polyVal[i] ^= nonce[i];
		}
		polyVal[BlockSize - 1] &= (byte)(HighBitMask - 1);
		cipher.ProcessBlock(polyVal, 0, result, 0);
		return result;
	}

	private byte[] CompletePolyVal()
	{
		byte[] result = new byte[BlockSize];
		HashLengths();
		// The accumulator is byte-reversed into the result, matching the reversal applied to the
		// hash key in DeriveKeys.
		FillReverse(tagState, 0, BlockSize, result);
		return result;
	}

	/// <summary>
	/// Bit lengths, not byte lengths: 20 data bytes and 5 AAD bytes give 160 in the first 8 bytes
	/// and 40 in the last 8.
	/// </summary>
	private void HashLengths()
	{
		byte[] lengths = new byte[BlockSize];
		ByteWordConverter.WriteUInt64(8uL * dataCounter.GetBytesProcessed(), lengths, 0);
		ByteWordConverter.WriteUInt64(8uL * aadCounter.GetBytesProcessed(), lengths, 8);
		HashBlock(lengths);
	}

	private void HashBlock(byte[] block)
	{
		XorBlock(tagState, block);
		multiplier.WriteRaw(tagState);
	}

	/// <summary>
	/// Writes input bytes backwards from output[BlockSize - 1]; with length 16 it fully reverses
	/// one block.
	/// </summary>
	private static void FillReverse(byte[] input, int offset, int length, byte[] output)
	{
		int i = 0;
		for (int j = BlockSize - 1; i < length; i++, j--)
		{
			output[j] = input[offset + i];
		}
	}

	private static void XorBlock(byte[] target, byte[] source)
	{
		for (int i = 0; i < BlockSize; i++)
		{
			target[i] ^= source[i];
		}
	}

	private static void XorBlock(byte[] target, byte[] source, int offset, int length)
	{
		for (int i = 0; i < length; i++)
		{
			target[i] ^= source[i + offset];
		}
	}

	/// <summary>
	/// Only bytes 0 to 3 form the counter, incremented little-endian with carry and wrapping in 32
	/// bits: ff ff 00 00 becomes 00 00 01 00, and bytes 4 and up never change.
	/// </summary>
	private static void IncrementCounter(byte[] counter)
	{
		for (int i = 0; i < 4 && ++counter[i] == 0; i++)
		{
		}
	}

	/// <summary>
	/// Shifts the 16-byte value right by one bit across bytes, carrying each byte's low bit into
	/// the next byte's high bit, and folds a bit carried out of byte 15 back in with ReductionByte.
	/// </summary>
	private static void MultiplyX(byte[] value)
	{
		byte carry = 0;
		for (int i = 0; i < BlockSize; i++)
		{
			byte current = value[i];
			value[i] = (byte)(((current >> 1) & ~HighBitMask) | carry);
			carry = (((current & 1) == 0) ? (byte)0 : HighBitMask);
		}
		if (carry != 0)
		{
			value[0] ^= ReductionByte;
		}
	}

	private void DeriveKeys(KeyMaterial6 key)
	{
		byte[] input = new byte[BlockSize];
		byte[] output = new byte[BlockSize];
		byte[] hashKey = new byte[BlockSize];
		byte[] encryptionKey = new byte[key.GetLength()];
		// Derivation input: first 4 bytes are a counter starting at 0 (only byte 0 is bumped),
		// last 12 bytes the nonce; each encryption under the caller's key contributes its first 8
		// bytes.
		System.Array.Copy(nonce, 0, input, BlockSize - NonceLength, NonceLength);
		cipher.Initialize(true, key);
		int position = 0;
		cipher.ProcessBlock(input, 0, output, 0);
		System.Array.Copy(output, 0, hashKey, position, HalfBlockSize);
		input[0]++;
		position += HalfBlockSize;
		cipher.ProcessBlock(input, 0, output, 0);
		System.Array.Copy(output, 0, hashKey, position, HalfBlockSize);
		input[0]++;
		position = 0;
		cipher.ProcessBlock(input, 0, output, 0);
		System.Array.Copy(output, 0, encryptionKey, position, HalfBlockSize);
		input[0]++;
		position += HalfBlockSize;
		cipher.ProcessBlock(input, 0, output, 0);
		System.Array.Copy(output, 0, encryptionKey, position, HalfBlockSize);
		if (encryptionKey.Length == BlockSize << 1)
		{
			input[0]++;
			position += HalfBlockSize;
			cipher.ProcessBlock(input, 0, output, 0);
			System.Array.Copy(output, 0, encryptionKey, position, HalfBlockSize);
			input[0]++;
			position += HalfBlockSize;
			cipher.ProcessBlock(input, 0, output, 0);
			System.Array.Copy(output, 0, encryptionKey, position, HalfBlockSize);
		}
		// From here on the cipher uses only the derived key; blocks 0 and 1 made the hash key and
		// blocks 2 to 5 the encryption key.
		cipher.Initialize(true, new KeyMaterial6(encryptionKey));
		// The hash key is byte-reversed and multiplied by x before the multiplier receives it.
		FillReverse(hashKey, 0, BlockSize, output);
		MultiplyX(output);
		multiplier.WriteToken(output);
		state |= InitializedFlag;
	}
}
