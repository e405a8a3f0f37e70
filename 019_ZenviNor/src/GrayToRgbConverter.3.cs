/// <summary>
/// Converts gray pixels to three equal color components.
/// </summary>
internal sealed class GrayToRgbConverter : ConverterBase
{
	/// <summary>
	/// Initializes a new instance of the <see cref="GrayToRgbConverter" /> class.
	/// </summary>
	public GrayToRgbConverter()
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
		// Each gray byte becomes three equal output bytes.
		byte tmp_helper;

		int nLine = 0;
		while (nLine < height)
		{
			// The source has one byte per pixel; the destination has three.
			int nRead = startOffset + this.SourceStride * nLine;
			int nDest = nLine * destinationStride + destinationStartOffset;
			int nPixel = 0;
			while (nPixel < width)
			{
				tmp_helper = buffer[nRead + nPixel];
				destination[nDest++] = tmp_helper;
				destination[nDest++] = tmp_helper;
				destination[nDest++] = tmp_helper;
				nPixel++;
			}

			nLine++;
		}
	}
}
