/// <summary>
/// Expands packed 3-byte RGB pixels into 4-byte blue, green, red, opaque-alpha pixels row by row,
/// so the bytes 10,20,30 become 30,20,10,255. Each source row starts at sourceOffset plus row times
/// rowStride, and each destination row starts at destinationOffset plus row times
/// destinationStride.
/// </summary>
internal sealed class RgbToBgraConverter : PixelConverterBase
{
	public RgbToBgraConverter()
	{
	}

	protected override void ConvertRow(byte[] source, int sourceOffset, int sourceStride, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		int targetIndex, sourceIndex;
		for (int row = 0; row < height; row++)
		{
			int rowStart = sourceOffset + rowStride * row;
			targetIndex = row * destinationStride + destinationOffset;
			sourceIndex = rowStart;
			for (int column = 0; column < width; column++)
			{
				byte red = source[sourceIndex++];
				byte green = source[sourceIndex++];
				byte blue = source[sourceIndex++];
				destination[targetIndex++] = blue;
				destination[targetIndex++] = green;
				destination[targetIndex++] = red;
				destination[targetIndex++] = 255;
			}
		}
	}
}
