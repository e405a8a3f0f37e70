/*
 * Unpacks five-byte pixels from a scan buffer into ints appended at curScan. A non-null stream
 * selects direct byte packing; otherwise colors come from inverted channels scaled by byte four.
 */
using SelneNo;
using System.IO;

internal class ArgbPixelReader : PackedPixelReader
{
	protected readonly int WidthBy8;
	private System.IO.MemoryStream sourceStream;

	/// <summary>
	/// Constructor
	/// </summary>
	/// <param name="source">Source; when set, pixels are read as straight color channels, else they are converted from inverted channels.</param>
	public ArgbPixelReader(MemoryStream source, int width, int height, int widthKoef, Rectangle destRect)
		: base(width, height, widthKoef, destRect)
	{
		// Per-pixel byte step; width 64 moves 8 bytes per pixel.
		WidthBy8 = width / 8;
		sourceStream = source;
	}

	/// <inheritdoc/>
	protected override void CopyPixels(object dest, ref int curScan, byte[] scan0, int stride, int height, int width)
	{
		int i;
		int[] res = (int[])dest;
		int j, k, l, o, p, q;

		if (sourceStream != null)
		{
			for (j = 0; j < width; stride += WidthBy8, j++)
			{
				// Zero in byte four writes 0xFF and skips the other bytes.
				int alpha = scan0[stride + 4];

				if (alpha == 0)
					res[curScan++] = 0xFF;

				else
				{
					// Bytes 0 to 2 fill the top three bytes, byte 3 the lowest.
					int r = scan0[stride + 0] << 24;
					int g = scan0[stride + 1] << 16;
					int b = scan0[stride + 2] << 8;
					byte a = scan0[stride + 3];

					int argb = r | g | b | a;

					res[curScan++] = argb;
				}
			}

			return;
		}

		// Scans
		for (l = 0; l < width; l++)
		{
			// Image data
			k = scan0[stride + 4];

			if (k == 0)
			{
				res[curScan++] = 0;
			}
			else
			{
				// Generate color
				i = scan0[stride + 0];
				p = scan0[stride + 1];
				q = scan0[stride + 2];
				o = scan0[stride + 3];

				int ih = (255 - i) * (255 - o) / k;
				int ip = (255 - p) * (255 - o) / k;
				int iq = (255 - q) * (255 - o) / k;

				// Dividing by byte four can exceed a byte, e.g. 255*255/100 = 650, clamped to 255.
				if (ih > 255) ih = 255;
				if (ip > 255) ip = 255;
				if (iq > 255) iq = 255;

				int argb = k << 24 | ih << 16 | ip << 8 | iq;

				res[curScan++] = argb;
			}

			stride += WidthBy8;
		}
	}
}
