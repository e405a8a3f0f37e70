/*
 * Decodes pixels through the decompressor and undoes alpha premultiplication, then packs each
 * pixel into an ARGB int. OnRowStart resets the decompressor for every row, and OnSegmentWrite
 * passes it the compressed segments.
 */
using System.Collections.Generic;
using ZenviNor;

internal sealed class ScaledPixelReader : RasterBitWriter
{
	private readonly double maxValue;

	private readonly IDecompressor decompressor;

	public ScaledPixelReader(int width, int height, int bitsPerPixel, Rectangle area, IDecompressor decompressor)
		: base(width, height, bitsPerPixel, area)
	{
		this.decompressor = decompressor;
		// This is the largest value a sample of GetCodeTable()[3] bits can hold, so 8 bits give
		// 255.
		maxValue = (1 << decompressor.GetCodeTable()[3]) - 1;
	}

	protected override void WritePixels(object destination, ref int position, IList<byte> source, int sourceOffset, int y, int count)
	{
		int[] pixels = (int[])destination;
		for (int i = 0; i < count; i++)
		{
			byte[] sample = decompressor.Decode(source, ref sourceOffset);
			byte alpha = sample[3];
			// A zero alpha yields a fully transparent 0 pixel and also avoids dividing by zero.
			if (alpha == 0)
			{
				pixels[position++] = 0;
				continue;
			}
			// For alpha 128 and red 64: scale = 255/128 = 1.9921875, and 64 × 1.9921875 + 0.5 =
			// 128. A red of 200 gives 398, which the clamp below cuts to 255.
			float scale = (float)(255.0 / (double)(int)alpha);
			int red = (int)((float)(int)sample[0] * scale + 0.5f);
			int green = (int)((float)(int)sample[1] * scale + 0.5f);
			int blue = (int)((float)(int)sample[2] * scale + 0.5f);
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
			// An alpha above 127 sets the sign bit, so the packed ARGB value is negative as an
			// int.
			int alphaBits = alpha << 24;
			int redBits = red << 16;
			int greenBits = green << 8;
			int blueBits = blue;
			int argb = alphaBits | redBits | greenBits | blueBits;
			pixels[position++] = argb;
		}
	}

	protected override void OnRowStart()
	{
		decompressor.Reset();
	}

	protected override void OnSegmentWrite(IList<byte> data, int offset, int length, int count)
	{
		decompressor.CopyBlock(data, offset, length, count);
	}
}
