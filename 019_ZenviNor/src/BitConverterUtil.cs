/*
 * Converts between packed bytes and bit arrays that hold one 0 or 1 per element, and tiles,
 * resamples and reorders such bit images. Unpacking puts the high bit first. Packing builds a
 * binary digit string for each byte and parses it with Convert.ToInt32 in base 2, so any element
 * other than 0 or 1 throws FormatException. The public wrappers chain unpacking, reshaping and
 * packing.
 */
using System;
using System.Text;

internal sealed class BitConverterUtil
{
	public static byte[] RepackBits(byte[] data, int width, int height)
	{
		if (data.Length != width * height)
		{
			throw new ArgumentException(ResourceStrings2.GetString(-922791775));
		}
		// Rounds up to whole bytes: width 10 gives 1, then 1*8 < 10 makes it 2, and the last byte
		// of each row is padded with zero bits.
		int bytesPerRow = width / 8;
		if (bytesPerRow * 8 < width)
		{
			bytesPerRow++;
		}
		byte[] result = new byte[bytesPerRow * height];
		if (bytesPerRow == width / 8)
		{
			for (int row = 0; row < data.Length; row += width)
			{
				for (int column = 0; column < width; column += 8)
				{
					StringBuilder bits = new StringBuilder();
					for (int bit = 0; bit < 8; bit++)
					{
						bits.Append(data[row + column + bit]);
					}
					result[row / width * bytesPerRow + column / 8] = (byte)Convert.ToInt32(bits.ToString(), 2);
				}
			}
		}
		else
		{
			for (int row = 0; row < data.Length; row += width)
			{
				for (int column = 0; column < width; column += 8)
				{
					StringBuilder bits = new StringBuilder();
					for (int bit = column; bit < width && bit < column + 8; bit++)
					{
						bits.Append(data[row + bit]);
					}
					while (bits.Length < 8)
					{
						bits.Append((byte)0);
					}
					result[row / width * bytesPerRow + column / 8] = (byte)Convert.ToInt32(bits.ToString(), 2);
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Finds the smallest multiplier that makes value*multiplier a multiple of 32; value 12 gives
	/// 8, since 96 = 3*32.
	/// </summary>
	private static int AlignmentMultiplier(int value)
	{
		int multiplier;
		for (multiplier = 1; value * multiplier % 8 != 0 || value * multiplier % 32 != 0; multiplier++)
		{
		}
		return multiplier;
	}

	/// <summary>
	/// The first character of each group of eight becomes the high bit; a length that is not a
	/// multiple of eight throws.
	/// </summary>
	private static byte[] BitsToBytes(StringBuilder bits)
	{
		if (bits.Length % 8 != 0)
		{
			throw new Exception(ResourceStrings2.GetString(-922791791));
		}
		byte[] result = new byte[bits.Length / 8];
		for (int i = 0; i < result.Length; i++)
		{
			result[i] = (byte)Convert.ToInt32(bits.ToString(i * 8, 8), 2);
		}
		return result;
	}

	/// <summary>
	/// Repeats each of the l rows multiplier times side by side, so that every row spans a multiple
	/// of 32 bits, then stacks that block multiplier times. For w = 12, each row becomes 96 bits
	/// (12 bytes) and the height becomes 8*l; both the bytes and the height are returned.
	/// </summary>
	public static object[] TileBits(byte[] b, int w, int l)
	{
		int multiplier = AlignmentMultiplier(w);
		int tiledWidth = multiplier * w;
		int tiledHeight = multiplier * l;
		byte[] result = new byte[tiledWidth / 8 * tiledHeight];
		byte[] block = new byte[tiledWidth / 8 * l];
		for (int i = 0; i < tiledWidth * l; i += tiledWidth)
		{
			StringBuilder bits = new StringBuilder();
			for (int j = 0; j < tiledWidth; j += w)
			{
				for (int k = 0; k < w; k++)
				{
					bits.Append(b[i / multiplier + k]);
				}
			}
			byte[] rowBytes = BitsToBytes(bits);
			Array.Copy(rowBytes, 0, block, i / 8, rowBytes.Length);
		}
		for (int copy = 0; copy < multiplier; copy++)
		{
			Array.Copy(block, 0, result, copy * block.Length, block.Length);
		}
		return new object[2] { result, tiledHeight };
	}

	public static byte[] RepackBits(byte[] data, int width, int height, int depth)
	{
		if (data.Length != width * height * depth)
		{
			throw new ArgumentException(ResourceStrings2.GetString(-922791775));
		}
		// Rounds depth*width bits up to whole bytes: width 5 at depth 3 is 15 bits, 15/8 = 1,
		// 1*8/3 = 2 < 5, so the result is 2.
		int bytesPerRow = depth * width / 8;
		if (bytesPerRow * 8 / depth < width)
		{
			bytesPerRow++;
		}
		byte[] result = new byte[bytesPerRow * height];
		// Each byte takes the next eight values of the row; the last byte of a row whose bit count
		// is not a multiple of eight is padded with zero bits.
		for (int row = 0; row < data.Length; row += width * depth)
		{
			for (int column = 0; column < width * depth; column += 8)
			{
				StringBuilder bits = new StringBuilder();
				for (int bit = column; bit < width * depth && bit < column + 8; bit++)
				{
					bits.Append(data[row + bit]);
				}
				while (bits.Length < 8)
				{
					bits.Append((byte)0);
				}
				result[row / (width * depth) * bytesPerRow + column / 8] = (byte)Convert.ToInt32(bits.ToString(), 2);
			}
		}
		return result;
	}

	public static byte[] ToBitArray(byte[] bytes)
	{
		return ToBitArray(bytes, 0);
	}

	/// <summary>
	/// Produces eight entries per byte from startIndex on, so 0x05 gives 0,0,0,0,0,1,0,1; the
	/// leading zeros are added because Convert.ToString drops them. A startIndex past the end
	/// throws OverflowException.
	/// </summary>
	public static byte[] ToBitArray(byte[] bytes, int startIndex)
	{
		byte[] result = new byte[(bytes.Length - startIndex) * 8];
		int position = 0;
		for (int i = startIndex; i < bytes.Length; i++)
		{
			string text = Convert.ToString(bytes[i] & 0xFF, 2);
			for (int j = 0; j < 8 - text.Length; j++)
			{
				result[position++] = 0;
			}
			char[] digits = text.ToCharArray();
			foreach (char value in digits)
			{
				result[position++] = (byte)char.GetNumericValue(value);
			}
		}
		return result;
	}

	/// <summary>
	/// Ratios of 1 or more repeat each value and row; smaller ratios keep every (1/ratio)-th one.
	/// The input comes back unchanged unless the new size divides by both new dimensions, and w is
	/// then recomputed as d.Length / h. For w = 4, h = 2 and both ratios 2, row 0 lands at offsets
	/// 0 and 8 and row 1 at 16 and 24.
	/// </summary>
	public static byte[] ResampleBits(byte[] d, int w, int h, float wratio, float hratio)
	{
		int size = (int)((float)d.Length * wratio * hratio);
		if ((float)size % ((float)w * wratio) != 0f || (float)size % ((float)h * hratio) != 0f)
		{
			return d;
		}
		byte[] result = new byte[size];
		w = d.Length / h;
		if (hratio >= 1f)
		{
			for (int row = 0; row < h; row++)
			{
				byte[] line = new byte[(int)((float)w * wratio)];
				if (wratio >= 1f)
				{
					for (int column = 0; column < w; column++)
					{
						for (int k = 0; k < wratio; k++)
						{
							line[(int)((float)column * wratio) + k] = d[row * w + column];
						}
					}
				}
				else
				{
					for (int column = 0; column < w; column += (int)(1f / wratio))
					{
						line[(int)((float)column * wratio)] = d[row * w + column];
					}
				}
				for (int m = 0; m < hratio; m++)
				{
					Array.Copy(line, 0, result, (int)((float)row * (float)w * wratio * hratio) + (int)((float)m * (float)w * wratio), line.Length);
				}
			}
		}
		else
		{
			for (int row = 0; row < h; row += (int)(1f / hratio))
			{
				byte[] line = new byte[(int)((float)w * wratio)];
				if (wratio >= 1f)
				{
					for (int column = 0; column < w; column++)
					{
						for (int k = 0; k < wratio; k++)
						{
							line[(int)((float)column * wratio) + k] = d[row * w + column];
						}
					}
				}
				else
				{
					for (int column = 0; column < w; column += (int)(1f / wratio))
					{
						line[(int)((float)column * wratio)] = d[row * w + column];
					}
				}
				Array.Copy(line, 0, result, (int)((float)row * (float)w * wratio * hratio), line.Length);
			}
		}
		return result;
	}

	/// <summary>
	/// Returns the original data when the resampled bit count does not divide by both new
	/// dimensions; otherwise repacks the bits at width*wratio by height*hratio.
	/// </summary>
	public static byte[] ResampleAndRepack(byte[] data, int width, int height, float wratio, float hratio)
	{
		byte[] d = ResampleBits(ToBitArray(data), width, height, wratio, hratio);
		int length = d.Length;
		if ((float)length % ((float)width * wratio) != 0f || (float)length % ((float)height * hratio) != 0f)
		{
			return data;
		}
		return RepackBits(d, (int)((float)width * wratio), (int)((float)height * hratio));
	}

	/// <summary>
	/// Tiles rather than enlarges: each row is copied maxScaleFactor times side by side, and the
	/// widened image is stacked maxScaleFactor times, so a,b with factor 2 becomes a,b,a,b twice.
	/// </summary>
	internal static byte[] ReplicateBlocks(byte[] data, int width, int height, int maxScaleFactor)
	{
		byte[] result = new byte[width * maxScaleFactor * height * maxScaleFactor];
		for (int i = 0; i < maxScaleFactor; i++)
		{
			for (int j = 0; j < height; j++)
			{
				for (int k = 0; k < maxScaleFactor; k++)
				{
					Array.Copy(data, j * width, result, i * height * width * maxScaleFactor + j * width * maxScaleFactor + k * width, width);
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Each four bits become one byte, with two zero bits before each pair: 1,0,1,1 gives 00100011
	/// = 0x23.
	/// </summary>
	private static byte[] PackNibbles(byte[] a, int aLineWidth)
	{
		byte[] result = new byte[a.Length / 4];
		int bytesPerRow = aLineWidth / 4;
		for (int i = 0; i < a.Length; i += aLineWidth)
		{
			for (int j = 0; j < aLineWidth; j += 4)
			{
				StringBuilder bits = new StringBuilder();
				for (int k = 0; k < 4; k += 2)
				{
					bits.Append('0');
					bits.Append('0');
					bits.Append(a[i + j + k]);
					bits.Append(a[i + j + k + 1]);
				}
				result[i / aLineWidth * bytesPerRow + j / 4] = (byte)Convert.ToInt32(bits.ToString(), 2);
			}
		}
		return result;
	}

	/// <summary>
	/// Each six bits become one byte, with a zero bit before each group of three: 1,1,0,0,1,1 gives
	/// 01100011 = 0x63. Input rows span aLineWidth*3 bits and yield aLineWidth/2 bytes.
	/// </summary>
	internal static byte[] PackSixBits(byte[] a, int aLineWidth)
	{
		if (3 * a.Length % 8 > 0 || 3 * a.Length % 8 > 0)
		{
			throw new ArgumentException(ResourceStrings2.GetString(-922791860));
		}
		byte[] result = new byte[3 * a.Length / 8];
		int bytesPerRow = 4 * aLineWidth / 8;
		for (int i = 0; i < a.Length; i += aLineWidth * 3)
		{
			for (int j = 0; j < aLineWidth * 3; j += 6)
			{
				StringBuilder bits = new StringBuilder();
				for (int k = 0; k < 6; k += 3)
				{
					bits.Append('0');
					bits.Append(a[i + j + k]);
					bits.Append(a[i + j + k + 1]);
					bits.Append(a[i + j + k + 2]);
				}
				result[i / (3 * aLineWidth) * bytesPerRow + j / 6] = (byte)Convert.ToInt32(bits.ToString(), 2);
			}
		}
		return result;
	}

	/// <summary>
	/// aLineWidth is used as the unpack start index, so that many leading bytes are skipped;
	/// additionalIndent is the bit row width.
	/// </summary>
	internal static byte[] ToNibbles(byte[] b, int aLineWidth, int additionalIndent)
	{
		return PackNibbles(ToBitArray(b, aLineWidth), additionalIndent);
	}

	internal static byte[] ToSixBits(byte[] b, int aLineWidth, int additionalIndent)
	{
		return PackSixBits(ToBitArray(b, aLineWidth), additionalIndent);
	}

	/// <summary>
	/// Interleaves each row's aInitByteCount planes, per column, into aPaddingByteCount slots,
	/// leaving the leading slots zero. With width 2, 3 planes and padding 4,
	/// p0c0,p0c1,p1c0,p1c1,p2c0,p2c1 becomes 0,p0c0,p1c0,p2c0,0,p0c1,p1c1,p2c1.
	/// </summary>
	private static byte[] InterleaveWithPadding(byte[] a, int aLineWidth, int aRowsCount, int aInitByteCount, int aPaddingByteCount)
	{
		int rowStride = aLineWidth * aPaddingByteCount;
		int padding = aPaddingByteCount - aInitByteCount;
		byte[] result = new byte[a.Length + (aPaddingByteCount - aInitByteCount) * (a.Length / aInitByteCount)];
		for (int i = 0; i < aRowsCount; i++)
		{
			for (int j = 0; j < aLineWidth; j++)
			{
				for (int k = 0; k < aInitByteCount; k++)
				{
					result[i * rowStride + j * aPaddingByteCount + padding + k] = a[i * aLineWidth * aInitByteCount + j + k * aLineWidth];
				}
			}
		}
		return result;
	}

	/// <summary>
	/// aRowsCount serves as the column count. rows comes from the bit total divided by columns and
	/// planes, and packing uses aPaddingByteCount bits per column.
	/// </summary>
	internal static byte[] RepackWithPadding(byte[] aBytes, int aLineWidth, int aRowsCount, int aInitByteCount, int aPaddingByteCount)
	{
		byte[] bytes = ToBitArray(aBytes, aLineWidth);
		int rows = bytes.Length / aRowsCount / aInitByteCount;
		return RepackBits(InterleaveWithPadding(bytes, aRowsCount, rows, aInitByteCount, aPaddingByteCount), aRowsCount, rows, aPaddingByteCount);
	}

	/// <summary>
	/// Swaps the first and third byte of each group of three, so 1,2,3,4,5,6 becomes 3,2,1,6,5,4; a
	/// length that is not a multiple of three throws.
	/// </summary>
	internal static byte[] SwapChannels(byte[] aBuf, int aLineWidth)
	{
		byte[] result = new byte[aBuf.Length];
		for (int i = 0; i < aBuf.Length; i += 3)
		{
			result[i] = aBuf[i + 2];
			result[i + 1] = aBuf[i + 1];
			result[i + 2] = aBuf[i];
		}
		return result;
	}
}
