/*
 * Converts samples of at least five bytes into packed ints, stepping BytesPerPixel bytes per
 * sample. Whether a stream was passed to the constructor picks one of two paths, and in both a
 * zero fifth byte yields a fixed value.
 */
using System.Collections.Generic;
using System.IO;

internal class ArgbRowWriter : PackedBitmapReader
{
	protected readonly int BytesPerPixel;

	private MemoryStream stream;

	public ArgbRowWriter(MemoryStream stream, int bitsPerPixel, int pixelsPerRow, int mode, ImageRegion region)
		: base(bitsPerPixel, pixelsPerRow, mode, region)
	{
		// Integer division: 40 bits per pixel gives a step of 5 bytes.
		BytesPerPixel = bitsPerPixel / 8;
		this.stream = stream;
	}

	protected override void UnpackSamples(object destination, ref int index, IList<byte> source, int offset, int start, int count)
	{
		int alpha;
		// Stream path: the first four bytes are packed unchanged from high to low, and a zero
		// fifth byte gives 255.
		if (stream != null)
		{
			for (int i = 0; i < count; i++)
			{
				int opacity = source[offset + 4];
				if (opacity == 0)
				{
					((int[])destination)[index++] = 255;
				}
				else
				{
					int cyan = source[offset] << 24;
					int magenta = source[offset + 1] << 16;
					int yellow = source[offset + 2] << 8;
					int black = source[offset + 3];
					int packed = cyan | magenta | yellow | black;
					((int[])destination)[index++] = packed;
				}
				offset += BytesPerPixel;
			}
			return;
		}
		for (int j = 0; j < count; j++)
		{
			alpha = source[offset + 4];
			if (alpha == 0)
			{
				((int[])destination)[index++] = 0;
			}
			else
			{
				int cyan = source[offset];
				int magenta = source[offset + 1];
				int yellow = source[offset + 2];
				int black = source[offset + 3];
				// Dividing by alpha can push a channel past 255. For example, cyan 0, black 0 and
				// alpha 128 give 65025 / 128 = 508, which the checks below clamp to 255.
				int red = (255 - cyan) * (255 - black) / alpha;
				int green = (255 - magenta) * (255 - black) / alpha;
				int blue = (255 - yellow) * (255 - black) / alpha;
				if (red > 255)
				{
					red = 255;
				}
				if (green > 255)
				{
					green = 255;
				}
				if (blue > 255)
				{
					blue = 255;
				}
				int argb = (alpha << 24) | (red << 16) | (green << 8) | blue;
				((int[])destination)[index++] = argb;
			}
			offset += BytesPerPixel;
		}
	}
}
