/// <summary>
/// Expands one-byte gray pixels to three equal bytes each, reading row r at sourceOffset + ctpw * r
/// and writing it at destinationOffset + r * destinationStride.
/// </summary>
internal sealed class GrayExpander : PixelConverterBase
{
	public GrayExpander()
	{
	}

	protected override void ExpandGray(byte[] source, int sourceOffset, int bitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		for (int row = 0; row < height; row++)
		{
			int rowStart = sourceOffset + ctpw * row;
			int dst = row * destinationStride + destinationOffset;
			for (int column = 0; column < width; column++)
			{
				int src = column + rowStart;
				byte gray = source[src];
				destination[dst++] = gray;
				destination[dst++] = gray;
				destination[dst++] = gray;
			}
		}
	}
}
