/*
 * Counter-mode stream transform built on an inner block transform. Initialize checks the IV length
 * and keys the inner transform, then Reset loads the IV into the counter. Each TransformBlock call
 * encrypts the counter to get keystream, XORs it with one input block, and increments the counter.
 * Encryption and decryption are the same operation.
 */
using System;

internal sealed class CounterModeCipher2 : IStreamTransform
{
	private readonly IStreamTransform cipher;

	private readonly int blockSize;

	private readonly byte[] counter;

	private readonly byte[] counterOut;

	private byte[] iv;

	public CounterModeCipher2(IStreamTransform inner)
	{
		cipher = inner;
		// The value the inner transform's GetPosition returns is used as the block size for the
		// counter, keystream and IV buffers.
		blockSize = inner.GetPosition();
		counter = new byte[blockSize];
		counterOut = new byte[blockSize];
		iv = new byte[blockSize];
	}

	public IStreamTransform GetInner()
	{
		return cipher;
	}

	public void Initialize(bool forEncryption, CipherParameters parameters)
	{
		CascadeStream cascade = parameters as CascadeStream;
		if (cascade == null)
		{
			throw new ArgumentException(StringPool.Lookup(-188374865), StringPool.Lookup(-188374894));
		}
		iv = ByteUtil.Clone(cascade.GetIV());
		if (blockSize < iv.Length)
		{
			throw new ArgumentException(StringPool.Lookup(-188374169) + blockSize + StringPool.Lookup(-188374186));
		}
		// The IV may be shorter than a block by at most min(8, blockSize/2) bytes. For a 16-byte
		// block that allowance is 8, so the IV must be 8 to 16 bytes long.
		int maxPadding = Math.Min(8, blockSize / 2);
		if (blockSize - iv.Length > maxPadding)
		{
			throw new ArgumentException(StringPool.Lookup(-188374236) + (blockSize - maxPadding) + StringPool.Lookup(-188374186));
		}
		// The inner transform is always initialized with true whatever forEncryption says, because
		// counter mode only runs the forward direction. When no key parameters are given, the
		// inner transform keeps its earlier key.
		if (cascade.GetParameters() != null)
		{
			cipher.Initialize(true, cascade.GetParameters());
		}
		Reset();
	}

	public string GetText()
	{
		return cipher.GetText() + StringPool.Lookup(-188374261);
	}

	public bool IsDone()
	{
		return true;
	}

	public int GetPosition()
	{
		return cipher.GetPosition();
	}

	public int TransformBlock(byte[] input, int inputOffset, byte[] output, int outputOffset)
	{
		cipher.TransformBlock(counter, 0, counterOut, 0);
		for (int i = 0; i < counterOut.Length; i++)
		{
			output[i + outputOffset] = (byte)(counterOut[i] ^ input[i + inputOffset]);
		}
		// Increments the counter as a big-endian number, carrying leftward while a byte wraps to
		// zero: ..00 FF becomes ..01 00. If every byte wraps, the loop stops at index -1 and the
		// counter is all zeros.
		int index = counter.Length;
		byte b;
		do
		{
			if (--index < 0)
			{
				break;
			}
			b = (byte)(counter[index] + 1);
			counter[index] = b;
		}
		while (b == 0);
		return counter.Length;
	}

	public void Reset()
	{
		// Zeroing first matters when the IV is shorter than a block, because the bytes after the
		// IV form the count and must restart at zero.
		ByteUtil.Fill(counter, 0);
		Array.Copy(iv, 0, counter, 0, iv.Length);
		cipher.Reset();
	}
}
