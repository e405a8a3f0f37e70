/*
 * Copies a region of 64-bit pixel values into the image so that region column c and row r land at
 * target column ImageWidth − 1 − (RegionY + r) and target row ImageHeight − 1 − (RegionX + c). The
 * work runs in parallel. It writes into the in-memory output list when there is one, else into the
 * output stream at eight bytes per pixel.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

internal sealed class ParallelReverseTransform : BlockWriterBase
{
	public ParallelReverseTransform(int width, int height)
		: base(new Bitmap3(width, height))
	{
	}

	public override void Transform(BlockRegion region, int[] data, ColorBuffer source, ColorBuffer target)
	{
		// Only the long-valued path is supported; the int overload always throws.
		throw new NotSupportedException();
	}

	public override void TransformParallel(BlockRegion region, long[] data, ColorBuffer source, ColorBuffer target)
	{
		ParallelWorker worker = new ParallelWorker();
		worker.Source = data;
		worker.Owner = this;
		worker.ImageHeight = GetImage().GetHeight();
		worker.ImageWidth = GetImage().GetWidth();
		worker.RegionWidth = region.GetWidth();
		worker.RegionHeight = region.GetHeight();
		worker.RegionY = region.GetY();
		worker.RegionX = region.GetX();
		worker.Output = GetOutputBuffer();
		if (worker.Output != null)
		{
			Parallel.For(0, worker.RegionWidth, worker.ProcessColumn);
		}
		else
		{
			Parallel.For(0, worker.RegionHeight, worker.ProcessRow);
		}
	}

	private sealed class ParallelWorker
	{
		public int ImageHeight;

		public int RegionX;

		public int ImageWidth;

		public int RegionY;

		public IList<long> Output;

		public long[] Source;

		public int RegionWidth;

		public int RegionHeight;

		public ParallelReverseTransform Owner;

		internal void ProcessColumn(int column)
		{
			// Each column task fills a single target row, so no two tasks share a row. With
			// ImageWidth 4, ImageHeight 3 and the region at the origin, column 0 and row 0 map to
			// index (3 − 0 − 1) · 4 + 3 = 11.
			int targetRowStart = (ImageHeight - (column + RegionX) - 1) * ImageWidth;
			for (int row = 0; row < RegionHeight; row++)
			{
				int targetColumn = ImageWidth - (row + RegionY) - 1;
				Output[targetColumn + targetRowStart] = Source[column + row * RegionWidth];
			}
		}

		internal void ProcessRow(int row)
		{
			int sourceRowStart = row * RegionWidth;
			int targetColumn = ImageWidth - (row + RegionY) - 1;
			for (int column = 0; column < RegionWidth; column++)
			{
				int targetRowStart = (ImageHeight - (column + RegionX) - 1) * ImageWidth;
				int bytePosition = (targetColumn + targetRowStart) * 8;
				// The seek and the write share one stream position, so the lock keeps each pair
				// from interleaving with other tasks.
				lock (Owner.GetOutputStream())
				{
					Owner.GetOutputStream().Seek(bytePosition, SeekMode.Begin);
					Owner.GetOutputStream().Write(BitConverter.GetBytes(Source[sourceRowStart + column]), 0, 8);
				}
			}
		}
	}
}
