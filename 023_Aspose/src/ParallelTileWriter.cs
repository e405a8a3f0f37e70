/*
 * Copies a rectangular tile of 64-bit values into a width-by-height image with both axes flipped,
 * which turns it by 180 degrees. ReadLongValues packs the tile and image sizes into a
 * RowWriterState and runs one Parallel.For iteration per tile row. When IsDisposed() returns a
 * list, values go straight into it. Otherwise each value is written as eight bytes at its position
 * in GetFallbackBuffer2(), under a lock on that object.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

/// <summary>
/// Writes tiles of 64-bit values into the image, rotated by 180 degrees.
/// </summary>
internal sealed class ParallelTileWriter : LazyDataSource
{
	/// <summary>
	/// Initializes a new instance of the <see cref="ParallelTileWriter"/> class.
	/// </summary>
	/// <param name="width">Image width.</param>
	/// <param name="height">Image height.</param>
	public ParallelTileWriter(int width, int height) : base(new DataSource2(width, height))
	{
	}

	public override void Render(IntRect area, int[] values, PackedPoint sourcePoint, PackedPoint destinationPoint)
	{
		// Only the 64-bit path is provided; this int overload always throws.
		throw new NotSupportedException();
	}

	/// <summary>
	/// Writes the tile values into the image.
	/// </summary>
	/// <param name="area">The tile area.</param>
	/// <param name="values">The tile values.</param>
	/// <param name="sourcePoint">Source point.</param>
	/// <param name="destinationPoint">Destination point.</param>
	public override void ReadLongValues(IntRect area, long[] values, PackedPoint sourcePoint, PackedPoint destinationPoint)
	{
		RowWriterState state = new RowWriterState();
		state.source = values;
		state.owner = this;
		DataSource2 descriptor = GetDescriptor();
		state.imageHeight = descriptor.v();
		descriptor = GetDescriptor();
		state.imageWidth = descriptor.GetWidth();
		state.tileWidth = area.GetWidth();
		int rowCount = area.GetHeight();
		state.yOffset = area.Top();
		state.xOffset = area.Left();
		state.destination = this.IsDisposed();
		if (state.destination != null)
		{
			// Each tile row maps to its own set of destination indices, so the list path takes no
			// lock.
			Parallel.For(0, rowCount, new Action<int>(state.CopyTileRow));
			return;
		}
		Parallel.For(0, rowCount, new Action<int>(state.CopyTileRowLocked));
	}

	private sealed class RowWriterState
	{
		public int tileWidth;
		public int imageWidth;
		public int xOffset;
		public int imageHeight;
		public int yOffset;
		public IList<long> destination;
		public long[] source;
		public ParallelTileWriter owner;

		public RowWriterState()
		{
		}

		internal void CopyTileRow(int row)
		{
			int sourceStart = row * tileWidth;
			for (int column = 0; column < tileWidth; column++)
			{
				// Both axes are flipped: with width 4, height 3 and a tile at (0,0), row 0 column
				// 0 lands at x 3, y 2, which is index 11, the last element.
				int x = imageWidth - (column + this.xOffset) - 1;
				int rowStart = (this.imageHeight - (row + this.yOffset) - 1) * imageWidth;
				this.destination[x + rowStart] = this.source[sourceStart + column];
			}
		}

		internal void CopyTileRowLocked(int row)
		{
			int column;
			int sourceStart = row * tileWidth;
			for (column = 0; column < tileWidth; column++)
			{
				int x = imageWidth - (column + this.xOffset) - 1;
				int rowStart = (this.imageHeight - (row + this.yOffset) - 1) * imageWidth;
				// Eight bytes per value, so index 11 starts at byte 88.
				int position = (x + rowStart) * 8;
				// The seek and the write share one stream position, so they must run together
				// under the lock. BitConverter writes the bytes in the machine's byte order.
				lock (this.owner.GetFallbackBuffer2())
				{
					this.owner.GetFallbackBuffer2().sziFd((long)position, SeekMode.Begin);
					this.owner.GetFallbackBuffer2().sziFd(BitConverter.GetBytes(this.source[sourceStart + column]), 0, 8);
				}
			}
		}
	}
}
