/*
 * Reads bit fields least-significant bit first from the container's bytes, keeping the partly used
 * byte and its bit position between ReadBits calls. ReadBytes and ResetBuffer drop that partial
 * byte, so the next ReadBits starts on a fresh byte.
 */
using System.Collections.Generic;
using System.IO;
using Aspose.PSD;

internal sealed class BitReader6
{
	private readonly StreamContainer container;
	private int currentByte;
	private int bitPosition;

	public BitReader6(StreamContainer container)
	{
		this.container = container;
		// -1 means no byte is loaded, so the first ReadBits fetches one.
		this.bitPosition = -1;
	}

	private static readonly byte[] BitMasks = new byte[] { 1, 3, 7, 15, 31, 63, 127, 255 };

	public int ReadBytes(IList<byte> buffer, int offset, int length)
	{
		ResetBuffer();
		return ArrayHelper2.ReadFromStream(this.container.Stream, buffer, offset, length);
	}

	public int ReadBits(int bitCount)
	{
		int result = 0;
		int shift = 0;
		while (bitCount > 0)
		{
			if ((this.bitPosition < 0) || (this.bitPosition >= 8))
			{
				this.currentByte = this.container.ReadByte();
				this.bitPosition = 0;
				if (this.currentByte == -1)
				{
					throw new EndOfStreamException();
				}
			}

			// Example: at bit 5 asking for 6 bits, delta is 3, so 3 bits come from this byte and
			// the other 3 from the next.
			int delta = (this.bitPosition + bitCount) - 8;
			int bitCountToRead;
			if (delta > 0)
			{
				bitCountToRead = 8 - this.bitPosition;
			}
			else
			{
				bitCountToRead = bitCount;
			}

			result |= (this.currentByte & BitMasks[bitCountToRead - 1]) << shift;
			shift += bitCountToRead;
			this.bitPosition += bitCountToRead;
			if (this.bitPosition < 8)
			{
				this.currentByte = this.currentByte >> bitCountToRead;
			}

			bitCount -= bitCountToRead;
		}

		return result;
	}

	public void ResetBuffer()
	{
		this.bitPosition = -1;
	}
}
