/*
 * Turns decoded scanline bytes into packed 32-bit ARGB integers for a raster writer base class.
 * All three overrides share one decompressor: OnRowStart resets its state, OnSegmentWrite passes
 * raw blocks to it, and WritePixels pulls decoded pixels from it.
 */
using ZenviNor;
using System.Collections.Generic;

internal sealed class IntPixelReader : RasterBitWriter
{
	private readonly IDecompressor decompressor;

	public IntPixelReader(int bitsPerPixel, int bytesPerPixel, int width, Rectangle rect, IDecompressor decompressor)
		: base(bitsPerPixel, bytesPerPixel, width, rect)
	{
		this.decompressor = decompressor;
	}

	protected override void WritePixels(object data, ref int k, IList<byte> currentScanline, int i, int index, int count)
	{
		int[] array = (int[])data;
		int num = 0;
		while (num < count)
		{
			// Decode advances i by reference, so each pass reads the next pixel along the
			// scanline.
			byte[] pixel = decompressor.Decode(currentScanline, ref i);
			// Decoded bytes arrive in R, G, B, A order and are packed as 0xAARRGGBB; bytes
			// {0x10,0x20,0x30,0xFF} give 0xFF102030, which is negative as an int.
			int alpha = pixel[3] << 24;
			int red = pixel[0] << 16;
			int green = pixel[1] << 8;
			int blue = pixel[2];
			array[k++] = alpha | red | green | blue;
			num++;
		}
	}

	protected override void OnRowStart()
	{
		decompressor.Reset();
	}

	protected override void OnSegmentWrite(IList<byte> currentScanline, int scanlineOffset, int offset, int count)
	{
		decompressor.CopyBlock(currentScanline, scanlineOffset, offset, count);
	}
}
