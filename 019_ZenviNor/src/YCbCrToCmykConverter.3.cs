using System;

/// <summary>
/// Converts YCbCr pixels to CMYK.
/// </summary>
internal sealed class YCbCrToCmykConverter : ConverterBase
{
	/// <summary>
	/// Initializes a new instance of the <see cref="YCbCrToCmykConverter" /> class.
	/// </summary>
	public YCbCrToCmykConverter()
	{
	}

	/// <summary>
	/// Converts the whole buffer to the destination buffer.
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
		float f;
		float g;
		float h;
		float c;
		float m;
		float y;
		float k;

		int nDest = 0;
		int nRead = 0;
		// Unlike the other converters, this one ignores the offsets, width and strides. It walks
		// the whole buffer in steps of 3 and writes 4 bytes per pixel, packed from index 0.
		while (nRead < buffer.Length)
		{
			// Values are widened to short so that subtracting 128 does not wrap around.
			short lum = buffer[nRead];
			short cb = buffer[nRead + 1];
			short cr = buffer[nRead + 2];
			c = (float)(lum + 1.402 * (cr - 128));
			m = (float)(lum - 0.34414 * (cb - 128) - 0.71414 * (cr - 128));
			y = (float)(lum + 1.772 * (cb - 128));

			f = 1f - (c / 255f);
			g = 1f - (m / 255f);
			h = 1f - (y / 255f);
			// K is the smallest of the inverted channels. When K is close to 1 the pixel is black
			// and CMY become 0, which avoids dividing by zero.
			k = Math.Min(Math.Min(Math.Min(1f, f), g), h);

			if (Math.Abs(k - 1f) < 0.001)
			{
				float tmp = 0f;
				h = tmp;
				g = tmp;
				f = tmp;
			}
			else
			{
				f = (f - k) / (1f - k);
				g = (g - k) / (1f - k);
				h = (h - k) / (1f - k);
			}

			// Maximum value is 255.
			destination[nDest++] = (byte)Math.Max(0f, Math.Min(255f, 255f *
				(1f - f) * (1f - k)));
			destination[nDest++] = (byte)Math.Max(0f, Math.Min(255f, 255f *
				(1f - g) * (1f - k)));
			destination[nDest++] = (byte)Math.Max(0f, Math.Min(255f, 255f *
				(1f - h) * (1f - k)));
			destination[nDest++] = (byte)Math.Max(0f, Math.Min(255f, 255f * (1f - k)));
			nRead += 3;
		}
	}
}
