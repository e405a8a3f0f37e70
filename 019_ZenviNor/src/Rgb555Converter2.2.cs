/// <summary>
/// Converts 15-bit RGB pixels to 24-bit BGR.
/// </summary>
internal sealed class Rgb555Converter2 : ConverterBase
{
	/// <summary>
	/// Initializes a new instance of the <see cref="Rgb555Converter2" /> class.
	/// </summary>
	public Rgb555Converter2()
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
			// Each source pixel is two bytes, low byte first.
			int nRead = startOffset + this.SourceStride * nLine;
			int nDest = nLine * destinationStride + destinationStartOffset;
			int nPixel = 0;
			while (nPixel < width)
			{
				int index = nPixel * 2;
				int srcPixel = buffer[nRead + index] | buffer[nRead + index + 1] << 8;
				// Each 5-bit channel (0..31) is scaled to 0..255 with rounding: 31 * 255/31 = 255,
				// and 16 * 8.2258 + 0.5 = 132.
				byte r = (byte)(8.225806451612904 * ((srcPixel & 31744) >> 10) + 0.5);
				byte g = (byte)(8.225806451612904 * ((srcPixel & 992) >> 5) + 0.5);
				byte b = (byte)(8.225806451612904 * (srcPixel & 31) + 0.5);
				// Channels are written in the order blue, green, red.
				destination[nDest++] = b;
				destination[nDest++] = g;
				destination[nDest++] = r;
				nPixel++;
			}

			nLine++;
		}
	}
}
