/// <summary>
/// Accumulates span coverage on a grid four times finer than its cells, using x &gt;&gt; 2 as the
/// column and y &gt;&gt; 2 as the row. runTable collects one row's runs until FlushRow passes them
/// to GetInner(). WriteRepeated writes whole four-line groups to GetInner() directly.
/// </summary>
internal sealed class RowBlockWriter : IndexedBlock2
{
	private BitStateTable runTable;

	private int runState;

	public RowBlockWriter(FrameRenderer renderer, IntRect bounds, Brush5 brush)
		: base(renderer, bounds, brush)
	{
		runTable = new BitStateTable(GetExtraCount());
		runTable.InitializeSingle(GetExtraCount());
		runState = 0;
	}

	public void FlushBuffer()
	{
		FlushRow();
		runTable.InitializeSingle(GetExtraCount());
	}

	public override void WriteSpan(int x, int y, int width)
	{
		int row = y >> 2;
		x -= GetFirstValueShifted();
		if (x < 0)
		{
			width += x;
			x = 0;
		}
		if (GetMaskBits() != y)
		{
			runState = 0;
			SetMaskBits(y);
		}
		if (row != GetLastIndex())
		{
			FlushRow();
			SetLastIndex(row);
		}
		int start = x;
		int end = x + width;
		// For start 5 and end 14, head 1 becomes 4 - 1 = 3, tail is 2 and middle is 1. That means
		// three subpixels in column 1, all of column 2 and two subpixels in column 3. A span
		// inside one column, such as 5 to 7, gets head = tail - head = 2.
		int head = start & 3;
		int tail = end & 3;
		int middle = (end >> 2) - (start >> 2) - 1;
		if (middle < 0)
		{
			head = tail - head;
			middle = 0;
			tail = 0;
		}
		else if (head == 0)
		{
			middle++;
		}
		else
		{
			head = 4 - head;
		}
		// ((y & 3) + 1) >> 2 is 1 only on the fourth sub-row, so weight is 63 there and 64 on the
		// other sub-rows.
		int weight = 64 - ((y & 3) + 1 >> 2);
		runState = runTable.EncodeRun(x >> 2, (uint)ScaleCoverage(head), middle, (uint)ScaleCoverage(tail), (uint)weight, runState);
	}

	public override void WriteRepeated(int x, int y, int width, int count)
	{
		// For y 6 and count 13, rows 6 and 7 go through WriteSpan, rows 8 to 15 are written as two
		// grouped rows, and rows 16 to 18 go through WriteSpan again.
		while ((y & 3) != 0)
		{
			this.WriteSpan(x, y++, width);
			if (--count <= 0)
			{
				return;
			}
		}
		int firstRow = y >> 2;
		int endRow = y + count >> 2;
		int rowCount = endRow - firstRow;
		if (rowCount > 0)
		{
			y += rowCount << 2;
			count -= rowCount << 2;
			int originalX = x;
			x -= GetFirstValueShifted();
			if (x < 0)
			{
				width += x;
				x = 0;
			}
			int firstColumn = x >> 2;
			int head = x & 3;
			int lastColumn = x + width >> 2;
			int tail = x + width & 3;
			if (tail == 0)
			{
				tail = 4;
				lastColumn--;
			}
			FlushRow();
			int middle = lastColumn - firstColumn - 1;
			if (middle < 0)
			{
				head = tail - head;
				tail = 0;
				GetInner().WriteSingle(firstColumn + GetFirstValue(), firstRow, rowCount, (byte)ToAlpha(head));
			}
			else
			{
				head = 4 - head;
				int headAlpha = ToAlpha(head);
				int tailAlpha = ToAlpha(tail);
				GetInner().WriteBlock(firstColumn + GetFirstValue(), firstRow, middle, rowCount, (byte)headAlpha, (byte)tailAlpha);
			}
			SetLastIndex(endRow - 1);
			runState = 0;
			SetMaskBits(y - 1);
			runTable.InitializeSingle(GetExtraCount());
			x = originalX;
		}
		while (--count >= 0)
		{
			this.WriteSpan(x, y++, width);
		}
	}

	private static int ScaleCoverage(int coverage)
	{
		return coverage << 4;
	}

	private static int ToAlpha(int coverage)
	{
		// Coverage 4 gives 256 - 1 = 255, and coverage 2 gives 128.
		int value = 64 * coverage;
		return value - (value >> 8);
	}

	private void FlushRow()
	{
		if (GetLastIndex() >= GetLength())
		{
			if (!runTable.IsEmpty())
			{
				GetInner().WriteIndexedRow(GetFirstValue(), GetLastIndex(), runTable.GetCounts(), runTable.GetSymbols());
				runTable.InitializeSingle(GetExtraCount());
				runState = 0;
			}
			SetLastIndex(GetLength() - 1);
		}
	}
}
