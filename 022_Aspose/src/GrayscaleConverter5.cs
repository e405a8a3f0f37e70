using System;
using Aspose.PSD.Xmp;

sealed class GrayscaleConverter5 : PixelConverterBase
{
	#region Constructors

	/// <summary>
	/// Initializes a new instance of the <see cref="GrayscaleConverter5" /> class.
	/// </summary>
	public GrayscaleConverter5()
	{
	}

	#endregion Constructors

	#region Methods

	/// <summary>
	/// Convert pixels to 8-bit grayscale by the formula:
	/// L = 0.2126*R + 0.7152*G+0.0722*B
	/// </summary>
	/// <param name="srcPixels">The source pixels.</param>
	/// <param name="srcOffset">The source offset.</param>
	/// <param name="srcX">Not used by this converter.</param>
	/// <param name="width">The width.</param>
	/// <param name="height">The height.</param>
	/// <param name="dstPixels">The destionation pixels.</param>
	/// <param name="dstOffset">The destination offset.</param>
	/// <param name="dstStride">The destination stride.</param>
	protected override void ConvertRow(byte[] srcPixels, int srcOffset, int srcX, int width, int height, byte[] dstPixels, int dstOffset, int dstStride)
	{
		int x, y;

		int srcPos;
		int dstPos;

		// for each row
		for (y = 0; y < height; y++)
		{
			// get start of this respective rows
			srcPos = srcOffset + rowStride * y;
			// Source rows advance by rowStride, which comes from the base class, while destination
			// rows advance by dstStride. Each source pixel takes four bytes, read in the order
			// blue, green, red, alpha.
			dstPos = y * dstStride + dstOffset;

			// for pixels
			for (x = 0; x < width; x++)
			{
				// L = 0.2126*R + 0.7152*G+0.0722*B
				byte b = srcPixels[srcPos++];
				byte g = srcPixels[srcPos++];
				byte r = srcPixels[srcPos++];
				// Alpha is skipped, so transparent pixels get a grey level from their colour
				// alone.
				srcPos++; // a
				// The weights add up to one, so the result stays within 0..255. The cast
				// truncates; for example, pure white gives 255 and pure green gives 182.
				dstPixels[dstPos++] = (byte)(0.2126 * r + 0.7152 * g + 0.0722 * b);
			}
		}
	}

	#endregion Methods
}
