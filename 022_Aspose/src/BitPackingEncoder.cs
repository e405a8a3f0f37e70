/*
 * Complements every channel value in place within its own bit width, for pixels whose channels are
 * packed at any bit widths across byte boundaries. WriteSpan handles one pixel at a time through
 * PackPixels, which gathers each channel's bits into a buffer and writes the complement back to
 * the same spot with WriteBits. bitOffset carries the bit position from one pixel to the next, and
 * BeginRow clears it.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD;

internal sealed class BitPackingEncoder : BitRowStream
{
	private readonly ushort[] bitCounts;

	private int bufferedBits;
	private int buffer;

	private int bitOffset;

	public BitPackingEncoder(ushort[] counts, int width, int height, Rectangle bounds) : base(SumBits(counts), width, height, bounds)
	{
        bitCounts = counts;
    }

	protected override void WriteSpan(ref int position, IList<byte> data, int offset, int start, int count)
	{
		for (var i = 0; i < count; i++)
		{
            // offset advances by ref, and bitOffset lets the next pixel resume where this one's
            // bits ended.
            PackPixels(data, ref offset, bitOffset, 1);
		}

		position += count;
	}

	protected override void BeginRow()
	{
		bufferedBits = 0;
		buffer = 0;
		bitOffset = 0;
	}

	private static int SumBits(ushort[] counts)
	{
		var sum = 0;
		for (var i = 0; i < counts.Length; i++)
		{
			sum += counts[i];
		}

		return sum;
	}

	private void PackPixels(IList<byte> data, ref int index, int bit, int pixelCount)
	{
		var remaining = (int)((long)pixelCount * GetBitsPerPixel());
		while (remaining > 0)
		{
			for (var channel = 0; channel < bitCounts.Length;)
			{
				var channelBits = bitCounts[channel];
				var targetIndex = index;
				var targetBit = bit;

				while (bufferedBits < channelBits)
				{
					var take = Math.Min(channelBits - bufferedBits, 8 - bit);
					var mask = 0;
					for (var j = 0; j < take; j++)
					{
						mask = (mask << 1) | 1;
					}
					mask <<= bit;
					buffer <<= take;
					buffer |= (data[index] & mask) >> bit;

					var step = Math.Min(take, remaining);
					bufferedBits += step;
					remaining -= step;
					bit += step;
					if (bit == 8)
					{
						bit = 0;
						index++;
					}
				}
				while (bufferedBits >= channelBits)
				{
					var value = buffer;
					// Example: a 5-bit channel holding 3 becomes 31 - 3 = 28; WriteBits keeps only
					// the low channelBits bits of the result.
					value = (1 << (channelBits)) - 1 - value;
					WriteBits(data, targetIndex, targetBit, channelBits, value);

					channel++;
					bufferedBits -= channelBits;
					targetBit += channelBits;
					if (targetBit>7)
					{
						targetIndex += targetBit / 8;
						targetBit %= 8;
					}

					if (channel == bitCounts.Length)
					{
						break;
					}

					channelBits = bitCounts[channel];
				}
			}
		}
		bitOffset = bit;
	}

	private void WriteBits(IList<byte> data, int index, int bit, int bitCount, int value)
	{
		var remaining = bitCount;
		while (remaining > 0)
		{
			var take = Math.Min(remaining, 8 - bit);
			var mask = ((1 << take) - 1) << bit;
            // Bits go out most significant first: with bitCount 5 at bit 6, the top 2 bits fill
            // bits 6-7 of this byte and the low 3 fill bits 0-2 of the next byte.
            byte part = (byte)((value >> (remaining - take)) & ((1 << take) - 1));
			part <<= bit;
			data[index] &= (byte)(mask ^ 255);
			data[index] |= (byte)(part & mask);
			remaining -= take;
			bit = 0;
			index++;
		}
	}
}
