/// <summary>
/// Reduces three-byte pixels stored blue, green, red to one luma byte, using the weights 0.2126,
/// 0.7152 and 0.0722.
/// </summary>
internal sealed class GrayscaleRowConverter : RowConverterBase
{
	protected sealed override void ConvertRow(byte[] source, int sourceOffset, int startBit, int width, int rows, byte[] destination, int destinationOffset, int destinationStride)
	{
		int destIndex;
		for (var row = 0; row < rows; row++)
		{
			var rowStart = sourceOffset + this.SourceStride * row;
			var destRowStart = row * destinationStride + destinationOffset;
			destIndex = destRowStart;
			var srcIndex = rowStart;
			for (var x = 0; x < width; x++)
			{
				var blue = source[srcIndex++];
				var green = source[srcIndex++];
				var red = source[srcIndex++];
				// The cast truncates. Pure red 255 gives 0.2126 * 255 = 54.2, which is stored as
				// 54.
				destination[destIndex++] = (byte)(0.2126 * red + 0.7152 * green + 0.0722 * blue);
			}
		}
	}
}
