/*
 * Reads one 32-bit float per pixel and writes it as three equal bytes.
 */
using System;

internal sealed class SingleToGrayscaleConverter : PixelRowConverterBase
{
	protected override void ConvertRows(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		for (int i = 0; i < height; i++)
		{
			int rowStart = sourceOffset + SourceStride * i;
			int destIndex = i * destinationStride + destinationOffset;
			int sourceIndex = rowStart;
			for (int j = 0; j < width; j++)
			{
				// The float is used on the 0..255 scale without rescaling, and the cast truncates
				// toward zero, so 127.9 becomes 127.
				byte value = (byte)BitConverter.ToSingle(source, sourceIndex);
				destination[destIndex++] = value;
				destination[destIndex++] = value;
				destination[destIndex++] = value;
				sourceIndex += 4;
			}
		}
	}
}
