/// <summary>
/// Converts three-byte pixels read as blue, green, red into gray-and-alpha pairs. The luma uses the
/// 0.2126, 0.7152 and 0.0722 weights and is truncated to a byte, and alpha is always 255.
/// </summary>
internal sealed class RgbToGrayAlphaConverter : RowConverterBase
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
				destination[destIndex++] = (byte)(0.2126 * red + 0.7152 * green + 0.0722 * blue);
				destination[destIndex++] = byte.MaxValue;
			}
		}
	}
}
