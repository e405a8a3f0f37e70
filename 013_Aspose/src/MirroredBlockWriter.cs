/*
 * Copies a block of long values into a larger target with each row mirrored horizontally, so
 * source column i lands at column stride - (offsetX + i) - 1 of target row row + offsetY.
 * RowWriter carries the shared settings and writes one row per call, and Parallel.For runs every
 * row of the block at once. The target is the list from d() when it is not null; otherwise values
 * go to the stream from kus(), 8 bytes per value. Only the long overload writes anything.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

internal sealed class MirroredBlockWriter : BlockWriterBase
{
	public MirroredBlockWriter(int width, int height)
: base(new Bitmap3(width, height))
	{
	}

	/// <summary>
	/// int input is rejected, so only the long overload can be used.
	/// </summary>
	public override void sEiFd(BlockRegion d, int[] v, ColorBuffer c, ColorBuffer t)
	{
		throw new NotSupportedException();
	}

	public override void iQiFd(BlockRegion d, long[] v, ColorBuffer c, ColorBuffer t)
	{
		MirroredBlockWriter.RowWriter writer = new MirroredBlockWriter.RowWriter();
		writer.source = v;
		writer.owner = this;
		// The stride is the full target width from kut(), not the block width, so the mirror flips
		// across the whole target row.
		writer.stride = this.kut().GetWidth();
		writer.width = d.c();
		writer.height = d.t();
		writer.offsetY = d.B();
		writer.offsetX = d.n();
		writer.buffer = this.d();
		// A non-null list from d() is filled directly; otherwise each value is seeked to and
		// written in the stream.
		bool flag = writer.buffer != null;
		if (flag)
		{
			Parallel.For(0, writer.height, new Action<int>(writer.WriteToBuffer));
		}
		else
		{
			Parallel.For(0, writer.height, new Action<int>(writer.WriteToStream));
		}
	}

	private sealed class RowWriter
	{
		internal void WriteToBuffer(int row)
		{
			// The source holds width values per row with no padding.
			int sourceOffset = this.width * row;
			for (int i = 0; i < this.width; i = i + 1)
			{
				// Example: stride 10 and offsetX 2 give column 7 for i 0 and column 6 for i 1, so
				// the row is written right to left.
				int column = this.stride - (i + this.offsetX) - 1;
				int rowStart = (row + this.offsetY) * this.stride;
				this.buffer[column + rowStart] = this.source[sourceOffset + i];
			}
		}

		internal void WriteToStream(int row)
		{
			int sourceOffset = this.width * row;
			for (int i = 0; i < this.width; i = i + 1)
			{
				int column = this.stride - (i + this.offsetX) - 1;
				int rowStart = (row + this.offsetY) * this.stride;
				// Each long takes 8 bytes, so the byte offset is the element index times 8.
				int position = (column + rowStart) * 8;
				// The seek and the write must stay together, because parallel rows share one
				// stream position; the lock keeps another row from moving it in between.
				lock (this.owner.kus())
				{
					this.owner.kus().oziFd((long)position, SeekMode.Begin);
					this.owner.kus().oziFd(BitConverter.GetBytes(this.source[sourceOffset + i]), 0, 8);
				}
			}
		}

		public int width;

		public int stride;

		public int offsetX;

		public int offsetY;

		public IList<long> buffer;

		public long[] source;

		public int height;

		public MirroredBlockWriter owner;
	}
}
