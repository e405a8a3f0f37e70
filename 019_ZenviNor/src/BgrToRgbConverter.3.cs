/// <summary>
/// Converts rows of BGR pixel data to RGB.
/// </summary>
internal sealed class BgrToRgbConverter : ConverterBase
{
	/// <inheritdoc/>
	protected override void ConvertPixels(byte[] sourceData, int xOffset, int yOffset, int deltaX, int deltaY, byte[] result, int graphicsWidth, int pixelStep)
	{
		for (int rowIndex = 0; rowIndex < deltaY; rowIndex++)
		{
			// prepare for work local indexes
			int sourceRowStartIndex = xOffset + aigy * rowIndex;
			// graphicsWidth is used as the starting offset of the output, and pixelStep as the
			// stride for each row.
			int resultDataIndex = (rowIndex * pixelStep) + graphicsWidth;

			int sourceIndex = sourceRowStartIndex;

			for (int col = 0; col < deltaX; col++)
			{
				// Each pixel is 3 source bytes in B, G, R order, written out as R, G, B.
				byte b = sourceData[sourceIndex++];
				byte g = sourceData[sourceIndex++];
				byte r = sourceData[sourceIndex++];
				result[resultDataIndex++] = r;
				result[resultDataIndex++] = g;
				result[resultDataIndex++] = b;
			}
		}
	}
}
