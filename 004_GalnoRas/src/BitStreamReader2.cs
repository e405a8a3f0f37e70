/*
 * Reads a stream bit by bit, buffering one byte at a time and taking bits in the order the base
 * class's NextBitMask gives; ReadBits assembles up to 63 bits into a long, first bit read becoming
 * the highest.
 */
using System;
using System.Diagnostics;
using System.IO;

internal sealed class BitStreamReader2 : BitEncoderBase, IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly BinaryReader reader;

	public BitStreamReader2(Stream stream, bool lsbFirst)
		: base(lsbFirst)
	{
		reader = new BinaryReader(stream);
	}

	public bool ReadBit()
	{
		// A new byte is fetched only when the previous one is used up, so the stream advances one
		// byte per eight bits.
		if (bitPosition == 0)
		{
			currentByte = reader.ReadByte();
		}

		bool @bool = IsCurrentBitSet();
		bitPosition++;

		if (bitPosition == 8)
		{
			bitPosition = 0;
		}

		return @bool;
	}

	public long ReadBits(int length)
	{
		if (!isEncoding)
		{
			throw new NotSupportedException("Reading LSB ordered values is not supported.");
		}
		if (length < 0 || length > 63)
		{
			throw new ArgumentOutOfRangeException("length");
		}
		if (length == 0)
		{
			return 0L;
		}
		long num = 0L;
		long num2 = 1L << length - 1;

		// Example: length 3 with bits 1, 0, 1 read in turn gives 4 + 0 + 1 = 5.
		for (int i = 0; i < length; i++)
		{
			num += (ReadBit() ? num2 : 0L);
			num2 >>= 1;
		}

		return num;
	}

	public void Dispose()
	{
		reader.Close();
	}

	private bool IsCurrentBitSet()
	{
		bool result = BitHelper.IsBitSet(currentByte, NextBitMask());

		return result;
	}
}
