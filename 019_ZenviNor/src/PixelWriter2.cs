/*
 * Copies a rect of int pixels from a row-major buffer into the raster: into the pixel list when
 * one exists, otherwise as 4-byte values written to the stream.
 */
using System;
using System.Collections.Generic;
internal sealed class PixelWriter2 : CachedRasterBuffer
{
	public override void FillRegion(global::ZenviNor.Rectangle rect, int[] buffer, global::ZenviNor.Point srcPoint, global::ZenviNor.Point destPoint)
	{
		int num = GetSize().Height;
		int width = GetSize().Width;
		int width2 = rect.Width;
		int height = rect.Height;
		int num2 = 0;
		int top = rect.Top;
		int left = rect.Left;
		IList<int> list = GetPixels();
		if (list != null)
		{
			for (int i = 0; i < height; i++)
			{
				for (int j = 0; j < width2; j++)
				{
					int index = j + left;
					// Rows are flipped. With height 10, width 8, rect top 2 and left 3, the first
					// pixel goes to index (10-2-1)*8+3 = 59.
					int index2 = (num - (i + top) - 1) * width;
					list[index + index2] = buffer[num2++];
				}
			}
			return;
		}
		for (int k = 0; k < height; k++)
		{
			for (int l = 0; l < width2; l++)
			{
				int num3 = l + left;
				int num4 = (num - (k + top) - 1) * width;
				int offset = (num3 + num4) * 4;
				GetStream().Seek(offset, global::ZenviNor.SeekOrigin.Begin);
				GetStream().Write(global::System.BitConverter.GetBytes(buffer[num2++]), 0, 4);
			}
		}
	}
}
