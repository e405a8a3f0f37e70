/// <summary>
/// Converts two-byte pixels, low byte first, into one gray byte each. Bits 10–14, 5–9 and 0–4 are
/// widened from 5 to 8 bits and weighted 0.2126, 0.7152 and 0.0722, with each row starting at
/// sourceOffset + ctpw * row.
/// </summary>
internal sealed class Rgb555GrayConverter : PixelConverterBase
{
	public Rgb555GrayConverter()
	{
	}

	protected override void ConvertRgb555ToGray(byte[] source, int sourceOffset, int bitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		for (int row = 0; row < height; row++)
		{
			int rowStart = sourceOffset + ctpw * row;
			int dst = row * destinationStride + destinationOffset;
			int byteOffset = 0;
			for (int column = 0; column < width; column++)
			{
				int packed = (int)source[rowStart + byteOffset] | (int)source[rowStart + byteOffset + 1] << 8;
				// Multiplying by 255/31 and adding 0.5 rounds each field: 31 gives 255 and 16
				// gives 132.
				byte red = (byte)(8.225806451612904 * (double)((packed & 31744) >> 10) + 0.5);
				byte green = (byte)(8.225806451612904 * (double)((packed & 992) >> 5) + 0.5);
				byte blue = (byte)(8.225806451612904 * (double)(packed & 31) + 0.5);
				destination[dst++] = (byte)(0.2126 * (double)red + 0.7152 * (double)green + 0.0722 * (double)blue);
				byteOffset += 2;
			}
		}
	}
}
