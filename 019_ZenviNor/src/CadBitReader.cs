/*
 * Reads values of any bit width from a stream one byte at a time, and also offers plain byte
 * reads. bitBuffer holds the current byte's unread bits, shifted right as bits are used.
 * bitPosition counts the bits already taken, and -1 means no byte is loaded yet.
 */
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Represents a bit-by-bit stream reader.
/// </summary>
internal sealed class CadBitReader
{
	private static readonly byte[] BitMasks;
	private readonly ZenviNor.StreamContainer container;
	private int bitBuffer;
	private int bitPosition;

	public CadBitReader(ZenviNor.StreamContainer streamContainer)
	{
		this.container = streamContainer;
		this.bitPosition = -1;
	}

	public int ReadBytes(IList<byte> buffer, int startIndex, int maxLength)
	{
		// A partly used byte is dropped, so later bit reads start on a fresh byte.
		this.ResetBitState();
		return MemoryUtility.Read(this.container.Stream, buffer, startIndex, maxLength);
	}

	public int ReadBits(int numOfBitsToRead)
	{
		int result = 0;
		int shiftBits = 0;
		while (numOfBitsToRead > 0)
		{
			if (this.bitPosition < 0 || 8 <= this.bitPosition)
			{
				this.bitBuffer = this.container.ReadByte();
				this.bitPosition = 0;
				if (this.bitBuffer == -1)
				{
					throw new EndOfStreamException();
				}
			}

			int bitsToReturn;
			// With bitPosition 6 and 4 bits wanted, 2 bits come from this byte. The other 2 come
			// from the next byte and are shifted left by 2.
			if (this.bitPosition + numOfBitsToRead - 8 > 0)
			{
				bitsToReturn = 8 - this.bitPosition;
			}
			else
			{
				bitsToReturn = numOfBitsToRead;
			}

			result |= (this.bitBuffer & BitMasks[bitsToReturn - 1]) << shiftBits;

			shiftBits += bitsToReturn;
			this.bitPosition += bitsToReturn;

			if (this.bitPosition < 8)
			{
				this.bitBuffer >>= bitsToReturn;
			}

			numOfBitsToRead -= bitsToReturn;
		}

		return result;
	}

	public void ResetBitState()
	{
		this.bitPosition = -1;
	}
}
