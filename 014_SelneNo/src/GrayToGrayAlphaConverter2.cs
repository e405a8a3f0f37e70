internal sealed class GrayToGrayAlphaConverter2 : RowConverterBase
{
	protected sealed override void ConvertRow(byte[] source, int sourceOffset, int startBit, int width, int rows, byte[] destination, int destinationOffset, int destinationStride)
	{
		var destIndex = 0;
		var srcIndex = 0;
		// Offsets, width and rows are all ignored and the whole source array is walked. The source
		// must be exactly three bytes per pixel with no padding.
		for (; srcIndex < source.Length;)
		{
			destination[destIndex] = source[srcIndex];
			destination[destIndex + 1] = 255;
			destIndex += 2;
			srcIndex += 3;
		}
	}
}
