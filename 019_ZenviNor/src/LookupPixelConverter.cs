/// <summary>
/// Maps four-byte pixels to three-byte pixels through the bqdg table, reading the first three bytes
/// of each pixel and skipping the fourth. Each output byte sums three bqdg entries, one per input
/// byte, each taken from its own 256-entry segment chosen by adding a multiple of 256.
/// </summary>
internal sealed class LookupPixelConverter : BitmapConverterBase
{
	public LookupPixelConverter()
	{
	}

	protected override void ConvertLookupRows(byte[] source, int sourceOffset, int bitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		for (int row = 0; row < height; row++)
		{
			int rowStart = sourceOffset + bdda * row;
			int dst = row * destinationStride + destinationOffset;
			int src = rowStart;
			for (int column = 0; column < width; column++)
			{
				byte blue = source[src++];
				byte green = source[src++];
				byte red = source[src++];
				src++;
				// The shift binds before the mask, so the result is (sum >> 16) & 255; for
				// example, a sum of 0x00801234 gives 0x80.
				destination[dst++] = (byte)((int)(BitmapConverterBase.bqdg[(int)red] + BitmapConverterBase.bqdg[(int)(green + 256)] + BitmapConverterBase.bqdg[(int)(blue + 512)]) >> 16 & 255);
				destination[dst++] = (byte)((int)(BitmapConverterBase.bqdg[(int)(red + 768)] + BitmapConverterBase.bqdg[(int)(green + 1024)] + BitmapConverterBase.bqdg[(int)(blue + 1280)]) >> 16 & 255);
				destination[dst++] = (byte)((int)(BitmapConverterBase.bqdg[(int)(red + 1280)] + BitmapConverterBase.bqdg[(int)(green + 1536)] + BitmapConverterBase.bqdg[(int)(blue + 1792)]) >> 16 & 255);
			}
		}
	}
}
