/*
 * Copies a rectangle of int pixels into a raster that is held either as an in-memory pixel list or
 * as a stream of 4-byte values, flipping both axes on the way.
 */
using System;
using System.Collections.Generic;
using ZenviNor;

internal sealed class BitmapPixelWriter : CachedRasterBuffer
{
	public override void FillRegion(Rectangle rect, int[] data, Point sourcePoint, Point destinationPoint)
	{
		int height = GetSize().Height;
		int width = GetSize().Width;
		int regionWidth = rect.Width;
		int regionHeight = rect.Height;
		int index = 0;
		int top = rect.Top;
		int left = rect.Left;
		IList<int> pixels = GetPixels();
		// The source data is read in row-major order, starting at index 0.
		if (pixels != null)
		{
			for (int y = 0; y < regionHeight; y++)
			{
				for (int x = 0; x < regionWidth; x++)
				{
					// Both axes are flipped. With width 10 and height 5, the source pixel at
					// x+left=2, y+top=1 lands at column 10-2-1=7 and row 5-1-1=3, so its index is
					// 7+30=37.
					int column = width - (x + left) - 1;
					int rowOffset = (height - (y + top) - 1) * width;
					pixels[column + rowOffset] = data[index++];
				}
			}
			return;
		}
		// Without a pixel list, the same index is multiplied by four, and each value is written as
		// four bytes at that offset in the stream.
		for (int y = 0; y < regionHeight; y++)
		{
			for (int x = 0; x < regionWidth; x++)
			{
				int column = width - (x + left) - 1;
				int rowOffset = (height - (y + top) - 1) * width;
				int position = (column + rowOffset) * 4;
				GetStream().Seek(position, SeekOrigin.Begin);
				GetStream().Write(BitConverter.GetBytes(data[index++]), 0, 4);
			}
		}
	}
}
