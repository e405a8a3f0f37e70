/*
 * Computes a cipher-based message authentication tag. Bytes from WriteByte or WriteBytes are
 * chained block by block through the cipher, and the last full or partial block is held back in
 * buffer. Attach must run first: it keys the cipher and derives subkey. ReadBytes then folds the
 * held-back block and subkey into the chain and emits the tag. Flush resets the state for another
 * message under the same key.
 */
using System;

internal sealed class CmacMac : ITextStream
{
	private int macSize;

	private BlockCipherEngine cipher;

	private int blockSize;

	/// <summary>
	/// Running chain value. After each ProcessBlock it holds the cipher output of the previous
	/// chain XOR the block.
	/// </summary>
	private byte[] chainBlock;

	private byte[] scratch;

	private byte[] subkey;

	private byte[] buffer;

	/// <summary>
	/// Count of bytes in buffer, from 0 to blockSize. A full buffer is processed only when more
	/// input arrives, so the final block is always still here for ReadBytes.
	/// </summary>
	private int bufferOffset;

	/// <summary>
	/// Sizes are given in bits and divided by 8: 128 and 64 give a 16-byte block and an 8-byte tag.
	/// ReadBytes copies macSize bytes out of one block, so macBits must not exceed blockBits.
	/// </summary>
	public CmacMac(int blockBits, int macBits)
	{
		cipher = new BlockCipherEngine(blockBits);
		blockSize = blockBits / 8;
		macSize = macBits / 8;
		chainBlock = new byte[blockSize];
		scratch = new byte[blockSize];
		subkey = new byte[blockSize];
		buffer = new byte[blockSize];
	}

	public void Attach(ICipherParameters parameters)
	{
		if (parameters is KeyParameter)
		{
			// Keys the cipher for encryption, then encrypts the freshly allocated subkey block in
			// place. Flush repeats this step, so it relies on the cipher staying keyed.
			cipher.Init(true, (KeyParameter)parameters);
			cipher.ProcessBlock(subkey, 0, subkey, 0);
			return;
		}
		throw new ArgumentException(StringTable2.Lookup(-2077769630) + TypeNameFormatter2.Format(parameters));
	}

	public string ReadText()
	{
		return StringTable2.Lookup(-2077769548);
	}

	public int GetPosition()
	{
		return macSize;
	}

	public void WriteByte(byte input)
	{
		if (bufferOffset == buffer.Length)
		{
			ProcessBlock(buffer, 0);
			bufferOffset = 0;
		}
		buffer[bufferOffset++] = input;
	}

	public void WriteBytes(byte[] input, int offset, int length)
	{
		if (length < 0)
		{
			throw new ArgumentException(StringTable2.Lookup(-2076847602));
		}
		int cipherBlockSize = cipher.GetBlockSize();
		// If the input overflows the free space, the buffer is topped up and processed, then whole
		// blocks are processed straight from input while more than one block remains. This leaves
		// a tail of 1 to blockSize bytes in buffer. Example with a 16-byte block, 8 bytes buffered
		// and 30 new: 8 fill and flush the buffer, 22 > 16 so one block goes direct, and 6 bytes
		// are kept.
		int remaining = cipherBlockSize - bufferOffset;
		if (length > remaining)
		{
			Array.Copy(input, offset, buffer, bufferOffset, remaining);
			ProcessBlock(buffer, 0);
			bufferOffset = 0;
			length -= remaining;
			offset += remaining;
			while (length > cipherBlockSize)
			{
				ProcessBlock(input, offset);
				length -= cipherBlockSize;
				offset += cipherBlockSize;
			}
		}
		Array.Copy(input, offset, buffer, bufferOffset, length);
		bufferOffset += length;
	}

	/// <summary>
	/// CBC step: chainBlock becomes the cipher output of chainBlock XOR the block at offset.
	/// Scratch holds the XOR so chainBlock is fully read before it is overwritten.
	/// </summary>
	private void ProcessBlock(byte[] input, int offset)
	{
		Xor(chainBlock, 0, input, offset, scratch);
		cipher.ProcessBlock(scratch, 0, chainBlock, 0);
	}

	private void Xor(byte[] left, int leftOffset, byte[] right, int rightOffset, byte[] output)
	{
		for (int i = 0; i < blockSize; i++)
		{
			output[i] = (byte)(left[i + leftOffset] ^ right[i + rightOffset]);
		}
	}

	public int ReadBytes(byte[] output, int offset)
	{
		// Only an empty or exactly full buffer is accepted, so the total input length must be a
		// multiple of the block size; otherwise this throws.
		if (bufferOffset % buffer.Length != 0)
		{
			throw new CipherException(StringTable2.Lookup(-2077769510));
		}
		ArgumentChecks.CheckOutputLength(output, offset, macSize, StringTable2.Lookup(-2076847580));
		// The last block, the chain and subkey are XORed and encrypted once more. ChainBlock keeps
		// the result, so Flush must run before another message.
		Xor(chainBlock, 0, buffer, 0, scratch);
		Xor(scratch, 0, subkey, 0, chainBlock);
		cipher.ProcessBlock(chainBlock, 0, chainBlock, 0);
		Array.Copy(chainBlock, 0, output, offset, macSize);
		return macSize;
	}

	public void Flush()
	{
		ByteArrayHelper.Fill(chainBlock, 0);
		ByteArrayHelper.Fill(scratch, 0);
		ByteArrayHelper.Fill(subkey, 0);
		ByteArrayHelper.Fill(buffer, 0);
		cipher.ProcessBlock(subkey, 0, subkey, 0);
		bufferOffset = 0;
	}
}
