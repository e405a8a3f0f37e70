/*
 * Checks that both arrays are present, then runs a per-pixel action over an area: FillRgb uses
 * ColorBlockEncoder.WriteBlock and FillBgr uses ColorBlockDecoder.DecodeBlock.
 */
using Aspose.PSD;
using System;

internal static class RasterCopier
{
	private delegate void PixelAction(BufferCursor cursor, int x, int y, Rectangle area, int[] pixels);

	public static void FillRgb(int[] pixels, byte[] data, Rectangle area)
	{
		if (pixels == null)
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109623278));
		}
		if (data == null)
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109623061));
		}
		ProcessPixels(pixels, data, area, ColorBlockEncoder.WriteBlock);
	}

	public static void FillBgr(int[] pixels, byte[] data, Rectangle area)
	{
		if (pixels == null)
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109623040));
		}
		if (data == null)
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109623055));
		}
		ProcessPixels(pixels, data, area, ColorBlockDecoder.DecodeBlock);
	}

	/// <summary>
	/// Visits rows top to bottom and each row left to right, with x and y counted from 0 rather
	/// than from the area's origin. Every call shares one BufferCursor over data, so any position
	/// the cursor keeps carries over from pixel to pixel.
	/// </summary>
	private static void ProcessPixels(int[] pixels, byte[] data, Rectangle area, PixelAction action)
	{
		int width = PointHelper.Normalize(area.Width);
		int height = PointHelper.Normalize(area.Height);
		BufferCursor cursor = new BufferCursor(data);
		for (int y = 0; y < height; y++)
		{
			for (int x = 0; x < width; x++)
			{
				action(cursor, x, y, area, pixels);
			}
		}
	}
}
