/*
 * Treats a stream as a bit source. The constructor copies the whole stream into a byte array and
 * rewinds the stream, and later bit and byte reads pull straight from the stream. Bits come out
 * most significant first from 16-bit words held in bitBuffer, and bitCount counts the bits not yet
 * consumed.
 */
using System;
using System.IO;

internal sealed class BitReader
{
	private readonly Stream stream;

	private readonly byte[] data;

	private int bitBuffer;

	private int bitCount;

	public BitReader(Stream input)
	{
		if (input == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(844099055));
		}
		if (input.Length > int.MaxValue)
		{
			throw new InvalidOperationException(ResourceStrings.GetString(844098960));
		}
		input.Position = 0L;
		data = DocumentUtilities.ReadExactly(input, (int)input.Length);
		input.Position = 0L;
		stream = input;
		bitBuffer = 0;
		bitCount = 0;
	}

	public byte[] GetData()
	{
		return data;
	}

	public int GetBitCount()
	{
		return bitCount;
	}

	public void Skip(int offset)
	{
		stream.Seek(offset, SeekOrigin.Current);
	}

	public int GetBit(int index)
	{
		return ((bitBuffer & (1 << bitCount - index)) != 0) ? 1 : 0;
	}

	public int ReadBits(int count)
	{
		return FetchBits(count, readAtOnce: true);
	}

	public int PeekBits(int count)
	{
		return FetchBits(count, readAtOnce: false);
	}

	public byte ReadByte()
	{
		return (byte)Math.Max(0, stream.ReadByte());
	}

	public byte[] ReadBytes(int count, int len)
	{
		byte[] array = new byte[len];
		// Fills the array from index count-1 down to 0, so bytes land in reverse order; count must
		// not exceed len.
		for (int index = count - 1; index >= 0; index--)
		{
			array[index] = (byte)stream.ReadByte();
		}
		return array;
	}

	private int FetchBits(int count, bool readAtOnce)
	{
		while (bitCount < 16)
		{
			// A refill takes two bytes as one 16-bit word, low byte first; past the end of the
			// stream each byte reads as 0.
			bitBuffer = ((bitBuffer << 16) | NextByte() | (NextByte() << 8));
			bitCount += 16;
		}
		// Example: with 16 buffered bits and count 3 the shift is 13, which yields the top three
		// unread bits.
		int result = bitBuffer >> bitCount - count;
		if (readAtOnce)
		{
			bitCount -= count;
			// Clears the consumed high bits so only the bitCount unread bits stay in the buffer.
			bitBuffer -= bitBuffer >> bitCount << bitCount;
		}
		return result;
	}

	private byte NextByte()
	{
		return (byte)Math.Max(0, stream.ReadByte());
	}
}
