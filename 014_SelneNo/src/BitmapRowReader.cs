/*
 * Copies the raw bytes of a pixel span from one channel plane of planar raster data into a buffer.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.Sources;

[Label]
internal sealed class BitmapRowReader : PsdRasterLoader
{
	private readonly long planeSize;

	internal BitmapRowReader(StreamContainer a, long b, PsdHeader c, IPixelTransform g, StreamSource l, StreamSource n, LoadOptions o)
		: base(a, b, c, g, l, n, o)
	{
		planeSize = GetBytesPerRow() * GetHeader().GetHeight();
	}

	protected override void DecodeRow(Point a, Point b, int c, byte[] g, int l, out int n, out int o)
	{
		// The lock keeps the seek and the read together when several readers share the stream.
		lock (GetStream().SyncRoot)
		{
			long num = a.X * GetHeader().GetBitsPerChannel() / 8 + GetBytesPerRow() * a.Y;
			int count;
			if (b.X == GetHeader().GetWidth())
			{
				count = (int)(GetBytesPerRow() * b.Y - num);
			}
			else
			{
				// Ends at the byte holding the last bit of pixel b.X-1 in row b.Y-1: with 8 bits,
				// 10-byte rows, a=(2,1) and b=(5,3), the start is 12 and the count is 13.
				count = (int)(((b.X - 1) * GetHeader().GetBitsPerChannel() + GetHeader().GetBitsPerChannel() - 1) / 8 + GetBytesPerRow() * (b.Y - 1) - num + 1);
			}
			count = Math.Min(count, l);
			// Plane c starts c*planeSize bytes after the data offset.
			GetStream().Stream.Seek(GetDataOffset() + num + c * planeSize, System.IO.SeekOrigin.Begin);
			o = GetStream().Read(g, 0, count);
			n = 0;
		}
	}
}
