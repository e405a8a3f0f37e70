/*
 * Reads samples packed most-significant-bit first at per-channel bit widths. Each sample is scaled
 * to a byte with rounding and added to that channel's previous byte, so a row is rebuilt from
 * running sums. ReadRow decodes from a given bit offset. AdvanceRows decodes unit by unit and
 * writes the summed bytes back into the buffer. Leftover bits live in bitBuffer and bitCount
 * between channels, and the final bit position is kept in savedBitOffset for the next AdvanceRows
 * pass.
 */
using System;

/// <summary>
/// Unpacks groups of bits of the specified widths, scales them and accumulates them into byte samples.
/// </summary>
internal sealed class BitQuantizer : ArrayTransformBase
{
	private readonly ushort[] bitCounts;
	private readonly double[] scales;
	private readonly byte[] previousValues;
	private int bitCount;
	private int bitBuffer;
	private int savedBitOffset;

	/// <summary>
	/// The base receives the sum of all channel widths; bitCounts and scales must pair up
	/// one-to-one per channel.
	/// </summary>
	public BitQuantizer(ushort[] bitCounts, double[] scales, int width, int height, IntRect area) : base(BitQuantizer.SumBits(bitCounts), width, height, area)
	{
		if (bitCounts.Length != scales.Length)
		{
			throw new ArgumentException(ResourceCache.Lookup(596809221));
		}
		this.bitCounts = bitCounts;
		this.scales = scales;
		this.previousValues = new byte[bitCounts.Length];
	}

	protected override void AdvanceRows(ref int position, byte[] buffer, int offset, int unused, int count)
	{
		for (int i = 0; i < count; i++)
		{
			this.ProcessBits(buffer, ref offset, this.savedBitOffset, 1, true);
		}
		position = position + count;
	}

	/// <summary>
	/// Clears the cached values between rows.
	/// </summary>
	protected override void Reset()
	{
		// Zeroing the running sums stops one row's last values from offsetting the next row's
		// first samples.
		Array.Clear(this.previousValues, 0, this.previousValues.Length);
		this.bitCount = 0;
		this.bitBuffer = 0;
		this.savedBitOffset = 0;
	}

	/// <summary>
	/// Called on each successive row to read the packed samples of the input buffer.
	/// </summary>
	protected override void ReadRow(byte[] source, int offset, int bitOffset, int count)
	{
		this.ProcessBits(source, ref offset, bitOffset, count, false);
	}

	private static int SumBits(ushort[] bitCounts)
	{
		int sum = 0;
		for (int i = 0; i < bitCounts.Length; i++)
		{
			sum += bitCounts[i];
		}
		return sum;
	}

	private void ProcessBits(byte[] data, ref int offset, int bitOffset, int count, bool writeBack)
	{
		int index, width, writeBit, taken, remaining;
		// Keeps the bits of the current byte from bitOffset onward, counted from the most
		// significant end; for bitOffset 3 it is 0x1F.
		int mask = (1 << 8 - bitOffset) - 1;
		remaining = (int)((long)count * (long)this.d());
		while (remaining > 0)
		{
			index = 0;
			while (index < bitCounts.Length)
			{
				width = bitCounts[index];
				long firstBit = (long)offset * 8 + bitOffset - this.bitCount;
				int writeOffset = (int)(firstBit / 8);
				writeBit = (int)(firstBit % 8);
				while (this.bitCount < width)
				{
					// Makes room for the new bits; when fewer bits are still wanted than the byte
					// holds, the right shift drops the unwanted low bits.
					this.bitBuffer <<= 8 - bitOffset;
					this.bitBuffer |= data[offset] & mask;
					taken = Math.Min(8 - bitOffset, remaining);
					if (bitOffset + taken < 8)
					{
						this.bitBuffer >>= 8 - bitOffset - taken;
					}
					this.bitCount += taken;
					remaining -= taken;
					bitOffset += taken;
					if (bitOffset == 8)
					{
						bitOffset = 0;
						mask = 255;
						offset = offset + 1;
					}
					else
					{
						mask = (1 << 8 - bitOffset) - 1;
					}
				}
				while (this.bitCount >= width)
				{
					// Takes the oldest width bits among the bitCount buffered ones. Example:
					// widths {5,3} reading byte 0xB5 from bit 0 give 0xB5 >> 3 = 22, then 0xB5 & 7
					// = 5.
					int value = this.bitBuffer >> this.bitCount - width & (1 << width) - 1;
					// Adding 0.5 before truncation rounds: scale 8.2258 with value 31 gives 255.
					value = (int)(this.scales[index] * value + 0.5);
					// The byte cast wraps the sum modulo 256, so 200 + 100 stores 44.
					byte sample = (byte)(value + this.previousValues[index]);
					this.previousValues[index] = sample;
					if (writeBack)
					{
						BitQuantizer.WriteBits(data, writeOffset, writeBit, width, (int)sample);
					}
					index++;
					this.bitCount -= width;
					writeBit += width;
					if (writeBit > 7)
					{
						writeOffset += writeBit / 8;
						writeBit %= 8;
					}
					// Stops after the last channel, so the outer loop restarts at channel 0 for
					// the next pixel.
					if (index == bitCounts.Length)
					{
						break;
					}
					width = bitCounts[index];
				}
			}
		}
		this.savedBitOffset = bitOffset;
	}

	private static void WriteBits(byte[] buffer, int offset, int bitOffset, int bitCount, int value)
	{
		int left = bitCount;
		while (left > 0)
		{
			// Writes the highest remaining bits first. The first chunk starts at bitOffset counted
			// from the most significant bit, and later chunks start at the most significant bit of
			// the following bytes. Example: bitOffset 6 and value 10110 put 10 into bits 1–0, then
			// 110 into bits 7–5 of the next byte.
			int chunk = Math.Min(left, 8 - bitOffset);
			int mask = (1 << chunk) - 1 << 8 - bitOffset - chunk;
			byte bits = (byte)(value >> left - chunk & (1 << chunk) - 1);
			bits <<= 8 - bitOffset - chunk;
			// Clears the target bits before the OR so that old contents don't mix in.
			buffer[offset] &= (byte)(mask ^ 255);
			buffer[offset] |= (byte)(bits & mask);
			left -= chunk;
			bitOffset = 0;
			offset++;
		}
	}
}
