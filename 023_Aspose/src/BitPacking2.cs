/*
 * Converts between per-pixel values and bit rows whose width is padded to a multiple of 32 bits
 * and stored last row first. The two packers fill one padded bool row per image row and copy its
 * converted bytes into a buffer sized by GetRowByteCount, and UnpackBitRows reads such rows back.
 */
using System;

internal static class BitPacking2
{
	public static byte[] PackIntRows(int[] pixels, int width, int height)
	{
		int paddedWidth = RoundUpTo32(width);
		byte[] result = new byte[GetRowByteCount(width, height)];
		bool[] rowBits = new bool[paddedWidth];
		for (int i = 0; i < height; i++)
		{
			int rowStart = i * width;
			int j = 0;
			int bit = 0;
			for (; j < width; j++)
			{
				// True only when the top byte is zero: 0x00FF0000 gives true, while 0xFF000000
				// shifts to -1 and gives false.
				rowBits[bit] = (pixels[rowStart + j] >> 24 == 0);
				bit++;
			}
			// Rows are stored bottom-up: with width 10 (4 bytes per padded row) and height 3, row
			// 0 lands at byte 8.
			int destinationIndex = (height - i - 1) * paddedWidth / 8;
			Array.Copy(BoolArrayConverter.d(rowBits, true), 0, result, destinationIndex, paddedWidth / 8);
		}
		return result;
	}

	public static bool[] UnpackBitRows(byte[] data, int width, int height)
	{
		int length = RoundUpTo32(width) * height / 8;
		// Reads the trailing bytes of data; shorter input gives a negative offset and Array.Copy
		// throws.
		int offset = data.Length - length;
		byte[] array = new byte[length];
		Array.Copy(data, offset, array, 0, length);
		array = BoolArrayConverter.mex(BoolArrayConverter.d(BoolArrayConverter.d(array), height, width));
		return BoolArrayConverter.d(array);
	}

	public static byte[] PackBoolRows(bool[] bits, int width, int height)
	{
		int paddedWidth = RoundUpTo32(width);
		byte[] result = new byte[GetRowByteCount(width, height)];
		for (int i = 0; i < height; i++)
		{
			int rowStart = i * width;
			bool[] rowBits = new bool[paddedWidth];
			int j = 0;
			int bit = 0;
			for (; j < width; j++)
			{
				rowBits[bit] = bits[rowStart + j];
				bit++;
			}
			int destinationIndex = (height - i - 1) * paddedWidth / 8;
			Array.Copy(BoolArrayConverter.d(rowBits, true), 0, result, destinationIndex, paddedWidth / 8);
		}
		return result;
	}

	public static int GetRowByteCount(int width, int height)
	{
		return RoundUpTo32(width) * height / 8;
	}

	public static int RoundUpTo32(int value)
	{
		// Steps up by one per recursive call, so 33 becomes 64.
		if (value % 32 != 0)
		{
			return RoundUpTo32(value + 1);
		}
		return value;
	}
}
