/*
 * Turns 4-byte source pixels into 4-byte float luminance values. Each row is read from
 * sourceOffset plus row times TargetStride and written from destinationOffset plus row times
 * destinationStride.
 */
using System;

internal sealed class BgraToGrayFloatConverter : PixelRowWriter
{
	protected sealed override void ConvertRows24(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		int target;
		for (int row = 0; row < height; row++)
		{
			int rowStart = sourceOffset + TargetStride * row;
			int targetStart = row * destinationStride + destinationOffset;
			target = targetStart;
			int position = rowStart;
			for (int column = 0; column < width; column++)
			{
				byte blue = source[position++];
				byte green = source[position++];
				byte red = source[position++];
				// Skips the fourth byte, so each source pixel spans four bytes.
				position++;
				// GetBytes returns the float's four bytes in machine byte order, and target
				// advances by that count. For example, pure red 255 stores about 54.21f.
				byte[] bytes = BitConverter.GetBytes(0.2126f * red + 0.7152f * green + 0.0722f * blue);
				Buffer.BlockCopy(bytes, 0, destination, target, bytes.Length);
				target += bytes.Length;
			}
		}
	}
}
