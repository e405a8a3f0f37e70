using System;

/// <summary>
/// Converts inverted CMYK pixels to RGB and then through fixed-point lookup tables.
/// </summary>
internal sealed class CmykLookupConverter : LookupConverterBase2
{
	/// <summary>
	/// Initializes a new instance of the <see cref="CmykLookupConverter" /> class.
	/// </summary>
	public CmykLookupConverter()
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
		byte r, g, b;
		int rowOffset;
		double c, m, y, k;

		int nLine = 0;
		while (nLine < height)
		{
			int nRead = startOffset + this.SourceStride * nLine;
			nDest = nLine * destinationStride + destinationStartOffset;
			int nPixel = 0;
			while (nPixel < width)
			{
				// The stride per pixel is ChannelsCount, and only the first four channels are
				// read.
				rowOffset = nPixel * this.SourceFormat.ChannelsCount + nRead;
				// Inputs are inverted CMYK, with 255 meaning no ink.
				c = 1 - buffer[rowOffset++] / 255.0;
				m = 1 - buffer[rowOffset++] / 255.0;
				y = 1 - buffer[rowOffset++] / 255.0;
				k = 1 - buffer[rowOffset++] / 255.0;
				r = (byte)Math.Max(0, Math.Min(255, 255 * (1.0 - c) * (1.0 - k)));
				g = (byte)Math.Max(0, Math.Min(255, 255 * (1.0 - m) * (1.0 - k)));
				b = (byte)Math.Max(0, Math.Min(255, 255 * (1.0 - y) * (1.0 - k)));

				// The RGB result goes through ConversionTable using the same 16.16 layout of eight
				// 256-entry banks that YCbCrToRgbConverter uses.
				destination[nDest++] = (byte)((this.ConversionTable[r] + this.ConversionTable[g + 256] + this.ConversionTable[b + 512]) >> 16);
				destination[nDest++] = (byte)((this.ConversionTable[r + 768] + this.ConversionTable[g + 1024] + this.ConversionTable[b + 1280]) >> 16);
				destination[nDest++] = (byte)((this.ConversionTable[r + 1280] + this.ConversionTable[g + 1536] + this.ConversionTable[b + 1792]) >> 16);
				nPixel++;
			}

			nLine++;
		}
	}
}
