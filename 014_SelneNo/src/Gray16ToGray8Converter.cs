/// <summary>
/// Expands two-byte gray samples into three equal bytes per pixel, using only the first byte of
/// each pair.
/// </summary>
internal sealed class Gray16ToGray8Converter : RowConverterBase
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
				var gray = source[srcIndex++];
				// This skips the second byte of each sample pair, so rows advance two source bytes
				// and three destination bytes per pixel.
				srcIndex++;
				destination[destIndex++] = gray;
				destination[destIndex++] = gray;
				destination[destIndex++] = gray;
			}
		}
	}
}
