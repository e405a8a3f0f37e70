/*
 * Undoes 16-bit horizontal differencing in place, for TIFF rows in either byte order. Each stored
 * sample is a difference from its left neighbour, and a running sum rebuilds the real values. The
 * running value lives in previousValue, so it carries across calls within a row; OnRowStart sets
 * it back to zero.
 */
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.FileFormats.Tiff.Enums;

internal sealed class HorizontalPredictor16 : RasterRowWriter
{
	private readonly bool isLittleEndian;

	private ushort previousValue;

	public HorizontalPredictor16(int width, int height, int bitsPerPixel, Rectangle bounds, TiffByteOrder byteOrder)
		: base(width, height, bitsPerPixel, bounds)
	{
		isLittleEndian = byteOrder == TiffByteOrder.LittleEndian;
	}

	protected override void WritePixels(ref int position, IList<byte> data, int offset, int row, int count)
	{
		ushort num = previousValue;
		if (isLittleEndian)
		{
			for (int j = 0; j < count; j++)
			{
				// The ushort cast wraps modulo 65536. For example, deltas 5 and 3 after a zero
				// start give 5 and 8, and 65535 plus a delta of 2 gives 1.
				num = (ushort)(num + (data[offset] | (data[offset + 1] << 8)));
				data[offset] = (byte)num;
				data[offset + 1] = (byte)(num >> 8);
				offset += 2;
			}
		}
		else
		{
			for (int k = 0; k < count; k++)
			{
				num = (ushort)(num + (data[offset + 1] | (data[offset] << 8)));
				data[offset + 1] = (byte)num;
				data[offset] = (byte)(num >> 8);
				offset += 2;
			}
		}
		// The position advances by the number of samples, not bytes, since each sample takes two
		// bytes.
		position += count;
		previousValue = num;
	}

	protected override void OnRowStart()
	{
		previousValue = 0;
	}

	/// <summary>
	/// Advances the running sum over samples without rewriting them, so later samples in the same
	/// row still decode against the right base value.
	/// </summary>
	protected override void OnFill(IList<byte> data, int offset, int row, int count)
	{
		ushort num = previousValue;
		for (int i = 0; i < count; i++)
		{
			num = (ushort)(num + (isLittleEndian ? (data[offset] | (data[offset + 1] << 8)) : (data[offset + 1] | (data[offset] << 8))));
			offset += 2;
		}
		previousValue = num;
	}
}
