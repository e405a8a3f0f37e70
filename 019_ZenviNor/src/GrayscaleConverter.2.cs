/// <summary>
/// Converts rows of three-byte blue-green-red pixels into two-byte pairs: a weighted gray value
/// followed by a constant 255.
/// </summary>
internal sealed class GrayscaleConverter : ImageFilter
{
	public GrayscaleConverter()
	{
	}

	protected override void ConvertToGrayscale(byte[] source, int sourceOffset, int sourceSize, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		int sourceIndex;
		for (int row = 0; row < height; row++)
		{
			int destinationIndex;
			// Source rows are spaced by aisd bytes, independent of width.
			int rowStart = sourceOffset + aisd * row;
			destinationIndex = row * destinationStride + destinationOffset;
			sourceIndex = rowStart;
			for (int column = 0; column < width; column++)
			{
				byte blue = source[sourceIndex++];
				byte green = source[sourceIndex++];
				byte red = source[sourceIndex++];
				// The weights sum to 1.0, so white (255,255,255) stays 255 and fits a byte; the
				// cast truncates, e.g. pure red 255 gives 54.213, stored as 54.
				destination[destinationIndex++] = (byte)(0.2126 * (double)red + 0.7152 * (double)green + 0.0722 * (double)blue);
				destination[destinationIndex++] = byte.MaxValue;
			}
		}
	}
}
