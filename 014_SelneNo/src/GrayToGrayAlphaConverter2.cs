internal sealed class GrayToGrayAlphaConverter2 : RowConverterBase
{
	protected sealed override void ConvertRow(byte[] source, int sourceOffset, int startBit, int width, int rows, byte[] destination, int destinationOffset, int destinationStride)
	{
		// Each source row starts at the source offset plus its stride, each destination row at the
		// destination offset plus its stride. Of the three source bytes per pixel the first is taken.
		for (var row = 0; row < rows; row++)
		{
			var srcIndex = sourceOffset + this.SourceStride * row;
			var destIndex = destinationOffset + row * destinationStride;
			for (var x = 0; x < width; x++)
			{
				destination[destIndex] = source[srcIndex];
				destination[destIndex + 1] = 255;
				destIndex += 2;
				srcIndex += 3;
			}
		}
	}
}
