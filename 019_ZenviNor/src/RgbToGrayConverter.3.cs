/// <summary>
/// Converts four-byte BGRA pixels to gray.
/// </summary>
internal sealed class RgbToGrayConverter : ConverterBase
{
	/// <summary>
	/// Initializes a new instance of the <see cref="RgbToGrayConverter" /> class.
	/// </summary>
	public RgbToGrayConverter()
	{
	}

	/// <summary>
	/// Converts the pixels to the destination buffer.
	/// </summary>
	/// <param name="buffer">The buffer.</param>
	/// <param name="startOffset">The start offset.</param>
	/// <param name="bitOffset">The bit offset.</param>
	/// <param name="width">The width.</param>
	/// <param name="height">The height.</param>
	/// <param name="destination">The destination.</param>
	/// <param name="destinationStartOffset">The destination start offset.</param>
	/// <param name="destinationStride">The destination stride.</param>
	protected override void ConvertPixels(byte[] buffer, int startOffset, int bitOffset, int width, int height, byte[] destination, int destinationStartOffset, int destinationStride)
	{
		int nLine = 0;
		while (nLine < height)
		{
			int nRead = startOffset + this.SourceStride * nLine;
			int nDest = nLine * destinationStride + destinationStartOffset;
			int nPixel = 0;
			while (nPixel < width)
			{
				// Input is four bytes per pixel in B, G, R order. The fourth byte is skipped.
				byte b = buffer[nRead++];
				byte g = buffer[nRead++];
				byte r = buffer[nRead++];
				nRead++;
				// The weights sum to 1.0, so white 255 stays at 255. The result is truncated, not
				// rounded.
				destination[nDest++] = (byte)((0.2126 * r) + (0.7152 * g) + (0.0722 * b));
				nPixel++;
			}

			nLine++;
		}
	}
}
