/*
 * Fills a buffer with a mask derived from a seed by hashing the seed followed by a four-byte
 * big-endian counter 0, 1, 2 and so on, joining the hashes end to end as in MGF1. Initialize must
 * run first to copy the seed out of a ByteBuffer. The block size is taken from the digest's
 * GetPosition in the constructor.
 */
using System;

internal sealed class Mgf1Generator : BlockSource
{
	private IByteStream digest;

	private byte[] seed;

	private int digestSize;

	public Mgf1Generator(IByteStream digest)
	{
		this.digest = digest;
		digestSize = digest.GetPosition();
	}

	public void Initialize(BinaryPayloadBase parameters)
	{
		if (!(parameters is ByteBuffer))
		{
			throw new ArgumentException("MGF parameters required for MGF1Generator");
		}
		ByteBuffer buffer = (ByteBuffer)parameters;
		seed = buffer.CopyBytes();
	}

	public IByteStream GetCipher()
	{
		return digest;
	}

	private void WriteCounter(int counter, byte[] output)
	{
		// The counter is written big-endian, so counter 1 becomes bytes 00 00 00 01.
		output[0] = (byte)(counter >> 24);
		output[1] = (byte)(counter >> 16);
		output[2] = (byte)(counter >> 8);
		output[3] = (byte)counter;
	}

	public int FillKeyStream(byte[] output, int offset, int length)
	{
		// This rejects any request where offset plus length would run past the end of the output.
		if (output.Length - length < offset)
		{
			throw new DataLengthException("output buffer too small");
		}
		byte[] hash = new byte[digestSize];
		byte[] counterBytes = new byte[4];
		int counter = 0;
		digest.Flush();
		// Whole blocks come first. With a block size of 20 and a length of 50, counters 0 and 1
		// fill 40 bytes.
		if (length > digestSize)
		{
			do
			{
				WriteCounter(counter, counterBytes);
				digest.WriteBytes(seed, 0, seed.Length);
				digest.WriteBytes(counterBytes, 0, counterBytes.Length);
				digest.ReadBytes(hash, 0);
				Array.Copy(hash, 0, output, offset + counter * digestSize, digestSize);
			}
			while (++counter < length / digestSize);
		}
		// The remainder takes one more block, only partly copied. In that example counter 2
		// supplies 10 bytes, while a length of 40 needs no extra block. A length at or below one
		// block skips the loop and uses counter 0 here.
		if (counter * digestSize < length)
		{
			WriteCounter(counter, counterBytes);
			digest.WriteBytes(seed, 0, seed.Length);
			digest.WriteBytes(counterBytes, 0, counterBytes.Length);
			digest.ReadBytes(hash, 0);
			Array.Copy(hash, 0, output, offset + counter * digestSize, length - counter * digestSize);
		}
		return length;
	}
}
