/// <summary>
/// Reverses the order of three color components and adds an opaque alpha.
/// </summary>
internal sealed class BgrToRgbaConverter : ConverterBase
{
	/// <summary>
	/// Initializes a new instance of the <see cref="BgrToRgbaConverter" /> class.
	/// </summary>
	public BgrToRgbaConverter()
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
		byte helper;
		int nDest, nTemp;

		int nLine = 0;
		while (nLine < height)
		{
			nDest = nLine * destinationStride + destinationStartOffset;
			nTemp = startOffset + this.SourceStride * nLine;
			int nPixel = 0;
			while (nPixel < width)
			{
				// Bytes are read as r, g, b and written reversed, followed by an opaque alpha of
				// 255.
				byte r = buffer[nTemp++];
				byte g = buffer[nTemp++];
				byte b = buffer[nTemp++];
				helper = b;
				destination[nDest++] = (byte)helper;
				helper = g;
				destination[nDest++] = (byte)helper;
				helper = r;
				destination[nDest++] = (byte)helper;
				helper = 255;
				destination[nDest++] = (byte)helper;
				nPixel++;
			}

			nLine++;
		}
	}
}
