/*
 * Writes 64-bit pixels into a cached image with rows and columns swapped and both axes reversed.
 * The 32-bit Process throws NotSupportedException, so Process64 does the work. Each region is
 * spread over parallel threads and stored in the pixel cache list or, when that list is null, in
 * the cache stream at 8 bytes per pixel.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SelneNo;

internal sealed class PixelTransposer : PixelLoaderBase
{
	public override void Process(Rectangle sourceRect, int[] pixelsArgb, Point destPoint, Point srcPoint)
	{
		throw new NotSupportedException();
	}

	public override void Process64(Rectangle sourceRect, long[] pixelsData, Point destPoint, Point srcPoint)
	{
		long[] pixelsData1 = pixelsData;
		int height = this.GetSize().Height;
		int constHeight = height;
		int width = this.GetSize().Width;
		int constWidth = width;
		int regionWidth = sourceRect.Width;
		int rw = regionWidth;
		int regionHeight = sourceRect.Height;
		int rh = regionHeight;
		int top = sourceRect.Top;
		int rx = top;
		int left = sourceRect.Left;
		int ry = left;
		IList<long> bitmap = this.GetPixelCache();
		if (bitmap != null)
		{
			// run this step in multiple parallel threads
			Parallel.For(0, rw, (i) =>
				{
					// Here rx holds the region top and ry the region left. Source column i goes to
					// destination row constHeight-1-(ry+i), and source row sx goes to column
					// constWidth-1-(rx+sx). For example, with width 4, height 3 and origin (0,0),
					// pixel i=0, sx=0 lands at index 2*4+3 = 11.
					int t = (constHeight - (i + ry) - 1) * constWidth;
					for (int sx = 0; sx < rh; sx++)
					{
						int sy = constWidth - (sx + rx) - 1;
						bitmap[sy + t] = pixelsData1[i + sx * rw];
					}
				});
		}
		else
		{
			// run this step in multiple parallel threads
			Parallel.For(0, rh, (x) =>
				{
					int sx = x * rw;
					int dstY = constWidth - (x + rx) - 1;
					int y;
					for (y = 0; y < rw; y++)
					{
						int t = (constHeight - (y + ry) - 1) * constWidth;
						// The byte offset is the pixel index times 8, matching the 8 bytes that
						// BitConverter.GetBytes produces for a long.
						long dstPos = (dstY + t) * 8;
						// Seek and Write share the stream's position, so both run under one lock
						// to keep threads from interleaving them.
						lock (this.GetCacheStream())
						{
							this.GetCacheStream().Seek(dstPos, SeekOrigin.Begin);
							this.GetCacheStream().Write(BitConverter.GetBytes(pixelsData1[sx + y]), 0, 8);
						}
					}
				});
		}
	}
}
