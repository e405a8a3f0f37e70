/*
 * Converts rows of four-byte CMYK pixels into four-byte output pixels, reading source rows bmln
 * bytes apart and writing destination rows destinationStride bytes apart.
 */
using System;

internal sealed class CmykPixelDecoder : ImageDecoderBase
{
	protected override void ConvertCmykRows(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		int target;
		for (int row = 0; row < height; row++)
		{
			int rowStart = sourceOffset + bmln * row;
			int targetRowStart = row * destinationStride + destinationOffset;
			target = targetRowStart;
			int position = rowStart;
			for (int column = 0; column < width; column++)
			{
				// Each stored byte is inverted here and again below, so each output channel is the
				// stored channel byte times the stored black byte over 255; yellow 255 with black
				// 128 gives 128.
				double cyan = 1.0 - (double)(int)source[position++] / 255.0;
				double magenta = 1.0 - (double)(int)source[position++] / 255.0;
				double yellow = 1.0 - (double)(int)source[position++] / 255.0;
				double black = 1.0 - (double)(int)source[position++] / 255.0;
				destination[target++] = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - yellow) * (1.0 - black)));
				destination[target++] = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - magenta) * (1.0 - black)));
				destination[target++] = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - cyan) * (1.0 - black)));
				// Fourth output byte is always 255.
				destination[target++] = byte.MaxValue;
			}
		}
	}
}
