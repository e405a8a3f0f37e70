/*
 * Reshapes 2-D byte planes and packs them into 32-bit ARGB pixels. AddBorder and RemoveBorder add
 * or strip count bytes on every side. RebuildPixels splits an ARGB array into four planes with
 * PlaneSplitter, drops count leading entries from each plane's second dimension and repacks the
 * planes through PackArgb. Empty or mismatched input throws ImageException.
 */
using System;

internal sealed class PixelBuffers
{
	public static byte[,] AddBorder(byte[,] array, uint count)
	{
		int length = array.GetLength(0);
		int length2 = array.GetLength(1);
		if (length == 0 || length2 == 0)
		{
			throw new ZenviNor.CadExceptions.ImageException(string.Format(ResourceStrings2.GetString(-923425483), length, length2));
		}
		// Each dimension grows by 2 * count and the source is copied at offset count. So 3 by 4
		// with count 2 becomes 7 by 8, with zero bytes around the edge.
		byte[,] array2 = new byte[length + (long)(ulong)(2u * count), length2 + (long)(ulong)(2u * count)];
		for (int i = 0; i < length; i++)
		{
			for (int j = 0; j < length2; j++)
			{
				array2[i + (long)(ulong)count, j + (long)(ulong)count] = array[i, j];
			}
		}
		return array2;
	}

	public static byte[,] RemoveBorder(byte[,] array, uint count)
	{
		int length = array.GetLength(0);
		int length2 = array.GetLength(1);
		// At least one element must remain in each dimension; 7 by 8 with count 2 shrinks back to
		// 3 by 4.
		if (length == 0 || length2 == 0 || length - (long)(ulong)(2u * count) < 1 || length2 - (long)(ulong)(2u * count) < 1)
		{
			throw new ZenviNor.CadExceptions.ImageException(string.Format(ResourceStrings2.GetString(-923425483), length, length2));
		}
		length = (int)(length - (long)(ulong)(2u * count));
		length2 = (int)(length2 - (long)(ulong)(2u * count));
		byte[,] array2 = new byte[length, length2];
		for (int i = 0; i < length; i++)
		{
			for (int j = 0; j < length2; j++)
			{
				array2[i, j] = array[i + (long)(ulong)count, j + (long)(ulong)count];
			}
		}
		return array2;
	}

	public static int[] RebuildPixels(int[] argb, int width, uint count)
	{
		if (argb == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923425049));
		}
		PlaneSplitter splitter = new PlaneSplitter(argb, width);
		int height = splitter.RowCount();
		if (width == 0 || height == 0)
		{
			throw new ZenviNor.CadExceptions.ImageException(string.Format(ResourceStrings2.GetString(-923425483), width, height));
		}
		byte[][,] planes = new byte[4][,]
		{
			splitter.Plane0(),
			splitter.Plane1(),
			splitter.Plane2(),
			splitter.Plane3()
		};
		byte[][,] trimmed = new byte[planes.Length][,];
		for (int i = 0; i < planes.Length; i++)
		{
			trimmed[i] = TrimLeadingColumns(planes[i], count);
		}
		// The planes are passed in splitter order as alpha, red, green and blue.
		return PackArgb(trimmed[0], trimmed[1], trimmed[2], trimmed[3], out width);
	}

	public static int[] PackArgb(byte[,] alpha, byte[,] red, byte[,] green, byte[,] blue, out int width)
	{
		if (alpha == null || red == null || green == null || blue == null)
		{
			throw new ZenviNor.CadExceptions.ImageException(ResourceStrings2.GetString(-923425044));
		}
		if (alpha.GetLength(0) != red.GetLength(0) || alpha.GetLength(0) != green.GetLength(0) || alpha.GetLength(0) != blue.GetLength(0) || alpha.GetLength(1) != red.GetLength(1) || alpha.GetLength(1) != green.GetLength(1) || alpha.GetLength(1) != blue.GetLength(1))
		{
			throw new ZenviNor.CadExceptions.ImageException(ResourceStrings2.GetString(-923425079));
		}
		// Dimension 0 is the row width and dimension 1 the row count, so element [x, y] lands at y
		// * width + x.
		width = alpha.GetLength(0);
		int length = alpha.GetLength(1);
		int[] array = new int[width * length];
		int index = 0;
		for (int i = 0; i < length; i++)
		{
			for (int j = 0; j < width; j++)
			{
				// Alpha occupies the top byte: A 0xFF, R 0x12, G 0x34 and B 0x56 pack to
				// 0xFF123456, which is a negative int.
				array[index] = (int)(((red[j, i] << 16) | (green[j, i] << 8) | blue[j, i] | (alpha[j, i] << 24)) & 0xFFFFFFFFL);
				index++;
			}
		}
		return array;
	}

	private static byte[,] TrimLeadingColumns(byte[,] array, uint count)
	{
		int length = array.GetLength(0);
		int length2 = array.GetLength(1);
		// count may equal the second dimension, which leaves a plane with no entries in that
		// dimension.
		if (length == 0 || length2 == 0 || length2 < (long)(ulong)count)
		{
			throw new ZenviNor.CadExceptions.ImageException(string.Format(ResourceStrings2.GetString(-923425483), length, length2));
		}
		int rows = length;
		int columns = (int)(length2 - (long)(ulong)count);
		byte[,] array2 = new byte[rows, columns];
		for (int j = 0; j < columns; j++)
		{
			for (int i = 0; i < rows; i++)
			{
				array2[i, j] = array[i, j + (long)(ulong)count];
			}
		}
		return array2;
	}
}
