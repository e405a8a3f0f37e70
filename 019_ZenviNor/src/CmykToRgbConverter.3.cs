using System;

/// <summary>
/// Converts inverted CMYK pixels to three color components.
/// </summary>
internal sealed class CmykToRgbConverter : ChannelConverterBase
{
	/// <summary>
	/// Initializes a new instance of the <see cref="CmykToRgbConverter" /> class.
	/// </summary>
	public CmykToRgbConverter()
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
		double c, m, y, k;
		int tmp_index;

		int nRead = startOffset;
		int nLine = 0;
		while (nLine < height)
		{
			int nDest = nLine * destinationStride + destinationStartOffset;
			tmp_index = nRead;
			int nPixel = 0;
			while (nPixel < width)
			{
				// The source stores inverted CMYK values, so a byte of 255 means an ink value of
				// 0.
				c = 1 - (buffer[tmp_index++] / 255.0);
				m = 1 - (buffer[tmp_index++] / 255.0);
				y = 1 - (buffer[tmp_index++] / 255.0);
				k = 1 - (buffer[tmp_index++] / 255.0);

				// Output is written in the order blue, green, red. For example, K=0 and Y=0 give
				// 255 in the first byte.
				destination[nDest++] = (byte)Math.Max(0, Math.Min(255, 255 *
					(1.0 - y) * (1.0 - k)));
				destination[nDest++] = (byte)Math.Max(0, Math.Min(255, 255 *
					(1.0 - m) * (1.0 - k)));
				destination[nDest++] = (byte)Math.Max(0, Math.Min(255, 255 *
					(1.0 - c) * (1.0 - k)));
				nPixel++;
			}

			nRead += this.RowStride;
			nLine++;
		}
	}
}
