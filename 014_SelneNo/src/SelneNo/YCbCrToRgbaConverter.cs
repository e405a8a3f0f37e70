/*
 * Converts 4-byte pixels of Y, Cb, Cr and a fourth byte into RGBA. Red, green and blue come from
 * YCbCr formulas, are inverted by subtracting from 255, and are clamped to 0 to 255. The fourth
 * byte is copied unchanged.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SelneNo;

internal sealed class YCbCrToRgbaConverter : PixelRowConverter3
{
	protected override void ConvertRow(byte[] source, int sourceOffset, int position, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		int destinationIndex = default(int);
		for (int row = 0; row < height; row++)
		{
			int rowStart = sourceOffset + TargetStride * row;
			int rowDestination = row * destinationStride + destinationOffset;
			destinationIndex = rowDestination;
			int sourceIndex = rowStart;
			for (int column = 0; column < width; column++)
			{
				byte luma = source[sourceIndex++];
				// The Cb byte is skipped here and read back through sourceIndex - 2 once Cr has
				// been consumed.
				_ = source[sourceIndex++];
				// For example, Y 100 with Cr 128 gives 100 + 179.456 - 179.456 = 100, so red is
				// 155 after inversion.
				double red = 255.0 - ((double)(int)luma + (double)(int)source[sourceIndex++] * 1.402 - 179.456);
				double green = 255.0 - ((double)(int)luma - 0.34414 * (double)(int)source[sourceIndex - 2] - 0.71414 * (double)(int)source[sourceIndex - 1] + 135.45984);
				double blue = 255.0 - ((double)(int)luma + 1.7718 * (double)(int)source[sourceIndex - 2] - 226.816);
				destination[destinationIndex++] = (byte)Math.Max(0.0, Math.Min(255.0, red));
				destination[destinationIndex++] = (byte)Math.Max(0.0, Math.Min(255.0, green));
				destination[destinationIndex++] = (byte)Math.Max(0.0, Math.Min(255.0, blue));
				destination[destinationIndex++] = source[sourceIndex++];
			}
		}
	}
}
