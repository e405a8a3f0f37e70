/*
 * Writes a rectangle of source pixels into the full image rotated by a quarter turn and spreads
 * the work over parallel tasks. Process fills a RasterWriter with the image and rectangle
 * geometry, then pins the pixel array so its pointer stays valid while the work runs. When an int
 * buffer exists, each task copies one source column into it; otherwise each task writes one source
 * row into the stream buffer as 4-byte pixels, under the buffer's lock.
 */
using SelneNo;

internal sealed class RotatedImageProcessor : Argb32PixelBuffer
{
	private sealed class RasterWriter
	{
		public int ImageHeight;

		public int Left;

		public int ImageWidth;

		public int Top;

		public System.Collections.Generic.IList<int> TargetPixels;

		public int RectWidth;

		public int RectHeight;

		public RotatedImageProcessor Owner;

		public unsafe int* SourcePixels;

		public RasterWriter()
		{
		}

		internal unsafe void CopyRowSegment(int column)
		{
			// Source column c maps to target row ImageHeight - (c + Left) - 1, and source row r
			// maps to target column r + Top. With height 100, width 50, Left 10 and Top 5, column
			// 2 row 3 lands at index 87*50 + 8 = 4358.
			int rowOffset = (ImageHeight - (column + Left) - 1) * ImageWidth;
			for (int i = 0; i < RectHeight; i++)
			{
				int index = i + Top;
				TargetPixels[index + rowOffset] = SourcePixels[column + i * RectWidth];
			}
		}

		internal unsafe void WriteRowToStream(int row)
		{
			for (int i = 0; i < RectWidth; i++)
			{
				int rowOffset = (ImageHeight - (i + Left) - 1) * ImageWidth;
				// The byte offset is the target pixel index times 4, so index 4358 gives 17432.
				int offset = (row + Top + rowOffset) * 4;
				// Seek and Write must happen as one step, because the parallel rows share a single
				// stream position.
				lock (Owner.GetStreamBuffer().SyncRoot())
				{
					Owner.GetStreamBuffer().Seek(offset, SeekOrigin.Begin);
					// BitConverter lays out each pixel in the machine's byte order.
					Owner.GetStreamBuffer().Write(System.BitConverter.GetBytes(SourcePixels[row * RectWidth + i]), 0, 4);
				}
			}
		}
	}

	public RotatedImageProcessor(int width, int height)
		: base(new Size(width, height))
	{
	}

	public override unsafe void Process(Rectangle rectangle, int[] pixels, Point start, Point end)
	{
		var writer = new RasterWriter();
		writer.Owner = this;
		writer.ImageHeight = GetSize().Height;
		writer.ImageWidth = GetSize().Width;
		writer.RectWidth = rectangle.Width;
		writer.RectHeight = rectangle.Height;
		writer.Top = rectangle.Top;
		writer.Left = rectangle.Left;
		writer.TargetPixels = GetIntBuffer();
		// The pointer is valid only inside this block, so all the work that uses it must be
		// finished before the block ends.
		using (var pinned = new PinnedArray<int>(pixels))
		{
			writer.SourcePixels = pinned.GetPointer();
			if (writer.TargetPixels != null)
			{
				ParallelRunner.ParallelForRange(0, writer.RectWidth, writer.CopyRowSegment);
			}
			else
			{
				ParallelRunner.ParallelForRange(0, writer.RectHeight, writer.WriteRowToStream);
			}
		}
	}
}
