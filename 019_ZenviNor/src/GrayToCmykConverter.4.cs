using System;

/// <summary>
/// Converts gray pixels to CMYK.
/// </summary>
internal sealed class GrayToCmykConverter : ChannelConverterBase
{
	/// <summary>
	/// Initializes a new instance of the <see cref="GrayToCmykConverter" /> class.
	/// </summary>
	public GrayToCmykConverter()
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
		int nDest;
		double c;
		double m;
		double y;
		double k;
		byte gray;
		int rowOffset;

		int nLine = 0;
		while (nLine < height)
		{
			nDest = nLine * destinationStride + destinationStartOffset;
			rowOffset = startOffset + this.RowStride * nLine;
			int nPixel = 0;
			while (nPixel < width)
			{
				// A single gray byte feeds all three channels, so C, M and Y are always equal.
				gray = buffer[rowOffset + nPixel];
				y = 1.0 - gray / 255.0;
				c = 1.0 - gray / 255.0;
				m = 1.0 - gray / 255.0;
				// With equal channels, K equals 1 - gray/255. So C, M and Y are always 0, and
				// gray 0 comes out as full K.
				k = Math.Min(Math.Min(Math.Min(1.0, c), m), y);

				if (Math.Abs(k - 1.0) < 0.001)
				{
					double tmp = 0;
					y = tmp;
					m = tmp;
					c = tmp;
				}
				else
				{
					c = (c - k) / (1.0 - k);
					m = (m - k) / (1.0 - k);
					y = (y - k) / (1.0 - k);
				}

				// Maximum value is 255.
				destination[nDest++] = (byte)Math.Max(0, Math.Min(255, 255 * c));
				destination[nDest++] = (byte)Math.Max(0, Math.Min(255, 255 * m));
				destination[nDest++] = (byte)Math.Max(0, Math.Min(255, 255 * y));
				destination[nDest++] = (byte)Math.Max(0, Math.Min(255, 255 * k));
				nPixel++;
			}

			nLine++;
		}
	}
}
