/*
 * Computes a CBC-style MAC over a block cipher: each full block is XORed with the running chain
 * block and then encrypted back into it. Initialize keys the cipher and encrypts an all-zero block
 * into finalMask, which is mixed into the last block in DoFinal. Input is buffered so that the
 * most recent full block stays unprocessed until DoFinal. Reset must re-derive finalMask, because
 * the mask is cleared along with everything else.
 */
using System;

internal sealed class CbcMac2 : BlockCipher3
{
	private int macSize;

	private cst cipher;

	private int blockSize;

	private byte[] chainBlock;

	private byte[] workBlock;

	private byte[] finalMask;

	private byte[] buffer;

	private int bufferOffset;

	public CbcMac2(int blockBits, int macBits)
	{
		// Sizes are given in bits, so blockBits 128 and macBits 64 give 16-byte blocks and an
		// 8-byte tag.
		cipher = new cst(blockBits);
		blockSize = blockBits / 8;
		macSize = macBits / 8;
		chainBlock = new byte[blockSize];
		workBlock = new byte[blockSize];
		finalMask = new byte[blockSize];
		buffer = new byte[blockSize];
	}

	public void Initialize(CipherParameters parameters)
	{
		if (parameters is KeyBytes)
		{
			cipher.lff(true, (KeyBytes)parameters);
			Array.Clear(finalMask, 0, finalMask.Length);
			cipher.lff(finalMask, 0, finalMask, 0);
			return;
		}
		throw new ArgumentException(StringPool.Lookup(-188394139) + StreamUtil.GetTypeName(parameters));
	}

	public string AlgorithmName
	{
		get
		{
			return StringPool.Lookup(-188394157);
		}
	}

	public int GetMacSize()
	{
		return macSize;
	}

	public void UpdateByte(byte input)
	{
		// A full buffer is only encrypted when another byte arrives, so the final block is always
		// still in the buffer when DoFinal runs.
		if (bufferOffset == buffer.Length)
		{
			ProcessBlock(buffer, 0);
			bufferOffset = 0;
		}
		byte[] obj = buffer;
		int num = bufferOffset;
		bufferOffset = num + 1;
		obj[num] = input;
	}

	public void UpdateBytes(byte[] input, int offset, int length)
	{
		if (length < 0)
		{
			throw new ArgumentException(StringPool.Lookup(-188389398));
		}
		int num = cipher.lfj();
		int num2 = num - bufferOffset;
		// Both comparisons are strict, so input that ends exactly on a block boundary leaves its
		// last block buffered rather than chained.
		if (length > num2)
		{
			Array.Copy(input, offset, buffer, bufferOffset, num2);
			ProcessBlock(buffer, 0);
			bufferOffset = 0;
			length -= num2;
			offset += num2;
			while (length > num)
			{
				ProcessBlock(input, offset);
				length -= num;
				offset += num;
			}
		}
		Array.Copy(input, offset, buffer, bufferOffset, length);
		bufferOffset += length;
	}

	private void ProcessBlock(byte[] input, int offset)
	{
		Xor(chainBlock, 0, input, offset, workBlock);
		cipher.lff(workBlock, 0, chainBlock, 0);
	}

	private void Xor(byte[] left, int leftOffset, byte[] right, int rightOffset, byte[] output)
	{
		for (int i = 0; i < blockSize; i++)
		{
			output[i] = (byte)(left[i + leftOffset] ^ right[i + rightOffset]);
		}
	}

	public int DoFinal(byte[] output, int offset)
	{
		// A partly filled buffer is rejected, so the message length must be a whole number of
		// blocks.
		if (bufferOffset % buffer.Length != 0)
		{
			throw new CipherException2(StringPool.Lookup(-188394195));
		}
		// The last block is XORed with the chain and with finalMask before the final encryption.
		// Only the first macSize bytes of the result are copied out.
		Xor(chainBlock, 0, buffer, 0, workBlock);
		Xor(workBlock, 0, finalMask, 0, chainBlock);
		cipher.lff(chainBlock, 0, chainBlock, 0);
		if (macSize + offset > output.Length)
		{
			throw new CipherException2(StringPool.Lookup(-188398025));
		}
		Array.Copy(chainBlock, 0, output, offset, macSize);
		return macSize;
	}

	public void Reset()
	{
		ByteUtil.mhb(chainBlock, 0);
		ByteUtil.mhb(workBlock, 0);
		ByteUtil.mhb(finalMask, 0);
		ByteUtil.mhb(buffer, 0);
		// The cipher is reset through lfk, and the zero block is encrypted again to rebuild
		// finalMask.
		cipher.lfk();
		cipher.lff(finalMask, 0, finalMask, 0);
		bufferOffset = 0;
	}
}
