/*
 * Converts rows of 16-bit little-endian RGB555 pixels into 8-bit grey values. Each pixel's 5-bit
 * channels, from bits 10–14, 5–9 and 0–4, are widened to 0–255. They are then mixed with the luma
 * weights 0.2126, 0.7152 and 0.0722.
 */
using System.Diagnostics.CodeAnalysis;

internal sealed class Rgb555GrayscaleConverter : PixelConverterBase
{
	public Rgb555GrayscaleConverter()
	{
	}

	protected override void ConvertRow(byte[] source, int sourceOffset, int left, int width, int rows, byte[] destination, int destinationOffset, int destinationStride)
	{
		for (var h = 0; h < rows; h++)
		{
			int i;
			int j;
			int shortData;
			var scanlineIndex = sourceOffset + rowStride * h;
			var resultImageHeightIndex = h * destinationStride + destinationOffset;

			for (i = 0, j = 0; j < width; j++)
			{
				shortData = source[scanlineIndex + i] + (source[scanlineIndex + i + 1] << 8);
				// Multiplying by about 8.2258 (255/31) with +0.5 rounding maps 31 to 255 and 16 to
				// 132. Bit 15 is outside every mask and so is ignored.
				var aF = (byte)(((shortData & 0x7C00) >> 0xA) * 8.225806451612904 + 0.5);
				var aG = (byte)(((shortData & 0x3E0) >> 5) * 8.225806451612904 + 0.5);
				var aH = (byte)((shortData & 0x1F) * 8.225806451612904 + 0.5);

				destination[resultImageHeightIndex++] = (byte)((0.2126 * aF) + (0.7152 * aG) + (0.0722 * aH));
				i += 2;
			}
		}
	}
}
