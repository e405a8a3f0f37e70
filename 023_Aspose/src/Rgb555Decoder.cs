/*
 * Converts rows of 16-bit little-endian 5-5-5 pixels into 4-byte red, green, blue, opaque-alpha
 * pixels. Source rows advance by RowBytes and destination rows by destinationStride.
 */
using System;

internal sealed class Rgb555Decoder : BitPackedCodecBase
{
	public Rgb555Decoder()
	{
	}

	protected override void ProcessBlock(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		for (int i = 0; i < height; i++)
		{
			int rowStart = sourceOffset + base.RowBytes * i;
			int target = i * destinationStride + destinationOffset;
			int position = 0;
			for (int j = 0; j < width; j++)
			{
				int pixel = source[rowStart + position] | source[rowStart + position + 1] << 8;
				// Masks 31744, 992 and 31 take bits 10-14, 5-9 and 0-4, and bit 15 is ignored;
				// each 0-31 value scales to 0-255 with rounding, so 16 becomes 132.
				byte red = (byte)(Math.Floor((double)(((float)((pixel & 31744) >> 10)) * 255f / 31f) + 0.5));
				byte green = (byte)(Math.Floor((double)(((float)((pixel & 992) >> 5)) * 255f / 31f) + 0.5));
				byte blue = (byte)(Math.Floor((double)(((float)(pixel & 31)) * 255f / 31f) + 0.5));
				destination[target++] = red;
				destination[target++] = green;
				destination[target++] = blue;
				destination[target++] = 255;
				position = position + 2;
			}
		}
	}
}
