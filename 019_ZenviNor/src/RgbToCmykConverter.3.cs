using System;

/// <summary>
/// Converts RGB pixels to CMYK.
/// </summary>
internal sealed class RgbToCmykConverter : ConverterBase
{
	/// <summary>
	/// Initializes a new instance of the <see cref="RgbToCmykConverter" /> class.
	/// </summary>
	public RgbToCmykConverter()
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

		for (int row = 0; row < height; row++)
		{
			int nDest = row * destinationStride + destinationStartOffset;
			int nRead = startOffset + this.SourceStride * row;
			for (int x = 0; x < width; x++)
			{
				c = 1 - buffer[nRead++] / 255.0;
				m = 1 - buffer[nRead++] / 255.0;
				y = 1 - buffer[nRead++] / 255.0;
				// K is the smallest inverted channel, capped at 1.
				k = Math.Min(Math.Min(Math.Min(1.0, c), m), y);

				// Near-black pixels skip the division by 1-K, which would be close to zero.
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

				// Output is four bytes per pixel in C, M, Y, K order, each clamped and truncated.
				destination[nDest++] = (byte)Math.Max(0, Math.Min(255, 255 * c));
				destination[nDest++] = (byte)Math.Max(0, Math.Min(255, 255 * m));
				destination[nDest++] = (byte)Math.Max(0, Math.Min(255, 255 * y));
				destination[nDest++] = (byte)Math.Max(0, Math.Min(255, 255 * k));
			}
		}
	}
}
