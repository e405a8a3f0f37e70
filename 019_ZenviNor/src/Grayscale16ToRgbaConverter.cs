/// <summary>
/// Converts rows of 16-bit grayscale data to opaque RGBA.
/// </summary>
internal sealed class Grayscale16ToRgbaConverter : ChannelConverterBase
{
	/// <inheritdoc/>
	protected override void ConvertPixels(byte[] sourceData, int xOffset, int yOffset, int deltaX, int deltaY, byte[] result, int graphicsWidth, int pixelStep)
	{
		for (int rowIndex = 0; rowIndex < deltaY; rowIndex++)
		{
			// Each source row starts at xOffset plus rowIndex strides of csjz; output rows start
			// at rowIndex * pixelStep + graphicsWidth.
			int sourceIndex = xOffset + csjz * rowIndex;
			int resultDataIndex = (rowIndex * pixelStep) + graphicsWidth;

			for (int col = 0; col < deltaX; col++)
			{
				// Samples are two bytes wide, and only the first byte of each pair is read; it
				// fills all three color bytes, and alpha is fixed at 255.
				byte gray = sourceData[sourceIndex];
				result[resultDataIndex++] = gray;
				result[resultDataIndex++] = gray;
				result[resultDataIndex++] = gray;
				result[resultDataIndex++] = 255;
				sourceIndex += 2;
			}
		}
	}
}
