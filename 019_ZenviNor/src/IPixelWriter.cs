/// <summary>
/// Copies indexed pixel data into a byte pixel buffer, using given offsets, bytes per line and
/// width.
/// </summary>
[StringValue]
internal interface IPixelWriter {

	void CopyPixels(int actualPixelsPerInch, int[] indexedData, int indexedDataOffset, int bytesPerLine, byte[] pixels, int pixelsOffset, int width);
}
