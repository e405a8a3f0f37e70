/*
 * Turns each row of packed samples into a running sum. Every sample is added to the previous total
 * modulo 2^bitsPerSample and, when writing, stored back in place of the sample. The total restarts
 * at zero on each new row.
 */
using System;
using System.Collections.Generic;
using ZenviNor;

internal sealed class BlockCodec : RasterRowWriter
{
	private readonly byte valueMask;
	private byte previousValue;

	public BlockCodec(int bitsPerSample, int rowLength, int rowCount, Rectangle bounds)
		: base(bitsPerSample, rowLength, rowCount, bounds)
	{
		this.valueMask = (byte)((1 << bitsPerSample) - 1);
	}

	protected override void WritePixels(ref int count, IList<byte> data, int index, int bitOffset, int pixelCount)
	{
		this.Accumulate(ref count, data, index, bitOffset, pixelCount, true);
	}

	protected override void OnRowStart()
	{
		this.previousValue = 0;
	}

	protected override void OnFill(IList<byte> data, int index, int bitOffset, int pixelCount)
	{
		int count = 0;
		// Fill regions only advance the running total: nothing is written, and the local count is
		// thrown away.
		this.Accumulate(ref count, data, index, bitOffset, pixelCount, false);
	}

	private void Accumulate(ref int count, IList<byte> data, int index, int bitOffset, int pixelCount, bool write)
	{
		byte b = this.previousValue;
		while (pixelCount > 0)
		{
			// Samples never straddle a byte here. For example, with 4-bit samples, byte 0x35 at
			// offset 0 yields totals 3 and then 3+5=8, and the byte is stored back as 0x38.
			int num = Math.Min(pixelCount, (8 - bitOffset) / this.GetBitsPerPixel());
			byte b2 = data[index];
			for (int i = 1; i <= num; i++)
			{
				byte b3 = (byte)((uint)(b2 >> 8 - bitOffset - i * this.GetBitsPerPixel()) & (uint)this.valueMask);
				b += b3;
				b &= this.valueMask;
				if (write)
				{
					this.StoreValue(ref b2, b, 8 - bitOffset - i * this.GetBitsPerPixel());
				}
				count++;
			}
			if (write)
			{
				data[index] = b2;
			}
			bitOffset += num * this.GetBitsPerPixel();
			if (bitOffset == 8)
			{
				bitOffset = 0;
				index++;
			}
			pixelCount -= num;
		}
		this.previousValue = b;
	}

	/// <summary>
	/// Clears the mask-wide field at shift, then ORs in the new value, so the other samples in the
	/// byte are kept.
	/// </summary>
	private void StoreValue(ref byte target, byte value, int shift)
	{
		value <<= shift;
		int num = this.valueMask << shift;
		target = (byte)(target & (num ^ 0xFF));
		target = (byte)(target | value);
	}
}
