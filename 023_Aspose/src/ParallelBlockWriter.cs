using System;
using System.Collections.Generic;
using System.Threading.Tasks;

/// <summary>
/// Writes a rectangle of long values into the descriptor's storage in parallel, placing rows in
/// reverse vertical order. ReadLongValues fills one shared BlockWriteState. When IsDisposed returns
/// a list, it writes straight into that list. Otherwise it seeks and writes 8-byte values into the
/// fallback buffer under a lock. The int-based Render is not supported.
/// </summary>
internal sealed class ParallelBlockWriter : LazyDataSource
{
	private sealed class BlockWriteState
	{
		public int RowCount;

		public int RowOffset;

		public int RowStride;

		public int ColumnOffset;

		public IList<long> Target;

		public long[] Source;

		public int BlockCount;

		public int BlockWidth;

		public ParallelBlockWriter Owner;

		internal void WriteRows(int row)
		{
			// The destination row is counted from the bottom: with RowCount 10 and RowOffset 2,
			// row 0 maps to row 7, so num is 7*RowStride.
			int num = (RowCount - (row + RowOffset) - 1) * RowStride;
			for (int i = 0; i < BlockWidth; i++)
			{
				int index = i + ColumnOffset;
				// Source is column-major, so element i of this row sits at row + i*BlockCount.
				Target[index + num] = Source[row + i * BlockCount];
			}
		}

		internal void WriteBytesLocked(int column)
		{
			int num = column + ColumnOffset;
			int num2 = column * BlockCount;
			for (int i = 0; i < BlockCount; i++)
			{
				int num3 = (RowCount - (i + RowOffset) - 1) * RowStride;
				// Converts the element index to a byte position, at 8 bytes per long.
				int hFPos = (num + num3) * 8;
				// The seek and the write must stay paired under the lock, because parallel columns
				// share one buffer position.
				lock (Owner.GetFallbackBuffer2())
				{
					Owner.GetFallbackBuffer2().sziFd(hFPos, SeekMode.Begin);
					byte[] bytes = BitConverter.GetBytes(Source[num2 + i]);
					Owner.GetFallbackBuffer2().sziFd(bytes, 0, 8);
				}
			}
		}
	}

	public ParallelBlockWriter(int width, int height)
		: base(new DataSource2(width, height))
	{
	}

	public override void Render(IntRect rect, int[] values, PackedPoint source, PackedPoint destination)
	{
		throw new NotSupportedException();
	}

	public override void ReadLongValues(IntRect rect, long[] values, PackedPoint source, PackedPoint destination)
	{
		BlockWriteState state = new BlockWriteState();
		state.Source = values;
		state.Owner = this;
		state.RowCount = GetDescriptor().v();
		state.RowStride = GetDescriptor().GetWidth();
		state.BlockCount = rect.GetWidth();
		state.BlockWidth = rect.GetHeight();
		state.ColumnOffset = rect.Top();
		state.RowOffset = rect.Left();
		// A null list selects the locked byte-writing path below.
		state.Target = IsDisposed();
		if (state.Target != null)
		{
			Parallel.For(0, state.BlockCount, state.WriteRows);
		}
		else
		{
			Parallel.For(0, state.BlockWidth, state.WriteBytesLocked);
		}
	}
}
