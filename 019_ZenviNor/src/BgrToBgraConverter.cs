/// <summary>
/// Widens packed 3-byte B,G,R pixels into 4-byte B,G,R,A pixels and sets every alpha byte to 255,
/// so the output is fully opaque. Each source row starts at sourceOffset plus row times the
/// inherited DestStride. Each destination row starts at destinationOffset plus row times
/// destinationStride.
/// </summary>
internal sealed class BgrToBgraConverter : PixelFormatConverter
{
	protected sealed override void ConvertRows(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		int target;
		for (int row = 0; row < height; row++)
		{
			int position, column;
			int rowStart = sourceOffset + DestStride * row;
			target = row * destinationStride + destinationOffset;
			for (column = 0; column < width; column++)
			{
				position = column * 3 + rowStart;
				byte blue = source[position++];
				byte green = source[position++];
				byte red = source[position];
				destination[target++] = blue;
				destination[target++] = green;
				destination[target++] = red;
				destination[target++] = 255;
			}
		}
	}
}
