/*
 * Copies a rectangle of 64-bit pixels into a target GetSize().Width columns wide, mirroring each
 * row left to right and offsetting rows by Top. Process64 runs one parallel task per source row.
 * When GetPixelCache() returns a list it writes there; otherwise it writes to GetCacheStream() at
 * 8 bytes per pixel. The int[] overload is unsupported.
 */
using System.Threading.Tasks;
using SelneNo;
using SelneNo.Sources;
internal sealed class LongPixelProcessor : PixelLoaderBase
{
	private sealed class ScanlineContext
	{
		public int SourceWidth;

		public int TargetWidth;

		public int Left;

		public int Top;

		public System.Collections.Generic.IList<long> TargetList;

		public long[] SourcePixels;

		public int Height;

		public LongPixelProcessor Owner;

		internal void CopyRow(int row)
		{
			int num = SourceWidth * row;
			for (int i = 0; i < SourceWidth; i++)
			{
				// With TargetWidth 10 and Left 2, source column 0 lands in target column 7.
				int num2 = TargetWidth - (i + Left) - 1;
				int num3 = (row + Top) * TargetWidth;
				TargetList[num2 + num3] = SourcePixels[num + i];
			}
		}

		internal void WriteRow(int row)
		{
			int num = SourceWidth * row;
			for (int i = 0; i < SourceWidth; i++)
			{
				int num2 = TargetWidth - (i + Left) - 1;
				int num3 = (row + Top) * TargetWidth;
				int num4 = (num2 + num3) * 8;
				// Rows share one stream, so the seek and the write are locked together; otherwise
				// another row could move the position between them.
				lock (Owner.GetCacheStream())
				{
					Owner.GetCacheStream().Seek(num4, SeekOrigin.Begin);
					Owner.GetCacheStream().Write(System.BitConverter.GetBytes(SourcePixels[num + i]), 0, 8);
				}
			}
		}
	}

	public override void Process(SelneNo.Rectangle rectangle, int[] values, SelneNo.Point targetRectPoint, SelneNo.Point targetDrawingObjSize)
	{
		throw new System.NotSupportedException();
	}

	public override void Process64(SelneNo.Rectangle rectangle, long[] values, SelneNo.Point targetRectPoint, SelneNo.Point targetDrawingObjSize)
	{
		ScanlineContext context = new ScanlineContext();
		context.SourcePixels = values;
		context.Owner = this;
		context.TargetWidth = GetSize().Width;
		context.SourceWidth = rectangle.Width;
		context.Height = rectangle.Height;
		context.Top = rectangle.Top;
		context.Left = rectangle.Left;
		context.TargetList = GetPixelCache();
		if (context.TargetList != null)
		{
			Parallel.For(0, context.Height, context.CopyRow);
		}
		else
		{
			Parallel.For(0, context.Height, context.WriteRow);
		}
	}
}
