/*
 * Stores a pixel set as runs per row and numbers its pixels 0 to Count - 1 row by row, so an index
 * can be turned back into a point. lineEnds holds the last pixel index of each row, and rowIndices
 * holds each row's Origin. GetPoint, FillIndices and Intersect binary-search these with FindIndex,
 * then search the row's Gaps to find a run. A region is built either as a full rectangle or from a
 * row array whose running counts the private constructor recomputes. Intersect and Translate build
 * through that constructor, and ToBitmap goes through a padded byte grid and CreateFromBits.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

internal sealed partial class RunLengthRegion
{
	/// <summary>
	/// Region with no rows and Count 0, returned by Intersect whenever nothing overlaps.
	/// </summary>
	internal static readonly RunLengthRegion Empty = new RunLengthRegion(0, 0, 0, 0);

	private int count;

	private int[] lineEnds;

	private int[] rowIndices;

	private RangeMap[] rows;

	private int originX;

	private Rectangle bounds;

	/// <summary>
	/// Builds a full width by height rectangle with one run per row. For x 5, y 3, width 4, height
	/// 2, the rows get Last 3 and 7, lineEnds is [3, 7] and Count is 8. A negative size throws.
	/// </summary>
	internal RunLengthRegion(int x, int y, int width, int height)
	{
		if (width < 0 || height < 0)
			throw new ArgumentException();
		SetBounds(new Rectangle(x, y, width, height));
		SetLineEnds(new int[height]);
		SetRows(new RangeMap[height]);
		SetRowIndices(new int[height]);
		SetOriginX(x);
		for (int i = 0; i < height; ++i)
		{
			RangeMap row = default(RangeMap);
			row.SetOrigin(i);
			row.SetOffset(width);
			row.SetLast(i * width + (width - 1));
			row.SetStarts(new int[1]);
			row.SetEnds(new int[1]
			{
				width - 1
			});
			row.SetGaps(new int[1]
			{
				width - 1
			});
			RangeMap filled = row;
			GetLineEnds()[i] = filled.GetLast();
			GetRowIndices()[i] = i;
			GetRows()[i] = filled;
		}
		SetCount(width * height);
	}

	/// <summary>
	/// Rewrites each row's Last as the running total of Offsets, so indices stay contiguous across
	/// rows; rowRanges must not be empty. Bounds begin at the smallest first Start plus origin.X
	/// and reach the largest last End. Their height is the last row's Origin plus one.
	/// </summary>
	private RunLengthRegion(Point origin, RangeMap[] rowRanges)
	{
		SetRows(rowRanges);
		SetOriginX(origin.X);
		SetLineEnds(new int[GetRows().Length]);
		SetRowIndices(new int[GetRows().Length]);
		int minStart = int.MaxValue;
		int maxEnd = int.MinValue;
		for (int i = 0; i < GetRows().Length; ++i)
		{
			RangeMap row = GetRows()[i];
			int end = row.GetEnds()[row.GetEnds().Length - 1];
			int start = row.GetStarts()[0];
			if (maxEnd < end)
				maxEnd = end;
			if (minStart > start)
				minStart = start;
			SetCount(GetCount() + row.GetOffset());
			// Writes into the array element itself, so the rowRanges array passed in, which is
			// kept rather than copied, is updated too.
			GetRows()[i].SetLast(GetCount() - 1);
			GetLineEnds()[i] = GetCount() - 1;
			GetRowIndices()[i] = row.GetOrigin();
		}
		int width = maxEnd - minStart + 1;
		int height = GetRows()[GetRows().Length - 1].GetOrigin() + 1;
		SetBounds(new Rectangle(minStart + origin.X, origin.Y, width, height));
	}

	internal bool IsEmpty()
	{
		return GetCount() == 0;
	}

	internal int GetCount()
	{
		return count;
	}

	private void SetCount(int value)
	{
		count = value;
	}

	private int[] GetLineEnds()
	{
		return lineEnds;
	}

	private void SetLineEnds(int[] value)
	{
		lineEnds = value;
	}

	private int[] GetRowIndices()
	{
		return rowIndices;
	}

	private void SetRowIndices(int[] value)
	{
		rowIndices = value;
	}

	private RangeMap[] GetRows()
	{
		return rows;
	}

	private void SetRows(RangeMap[] value)
	{
		rows = value;
	}

	private int GetOriginX()
	{
		return originX;
	}

	private void SetOriginX(int value)
	{
		originX = value;
	}

	internal static RunLengthRegion Create(int x, int y, int width, int height)
	{
		return new RunLengthRegion(x, y, width, height);
	}

	internal static RunLengthRegion CreateFromBits(int x, int y, byte[][] bits)
	{
		return new RunLengthRegion(x, y, bits);
	}

	internal Point GetPoint(int index)
	{
		if (index < 0 || GetCount() <= index)
		{
			throw new IndexOutOfRangeException(StringTable.GetString(1522927926));
		}
		// Picks the row whose lineEnds entry is the first at or above index, then the run inside
		// that row. In the rectangle example, index 6 gives row 1, first index 4, local 2 and run
		// 0, so the point is (7, 4).
		int rowIndex = FindIndex(GetLineEnds(), index);
		RangeMap row = GetRows()[rowIndex];
		int first = row.GetLast() - (row.GetOffset() - 1);
		int local = index - first;
		int gap = FindIndex(row.GetGaps(), local);
		int x = local + row.GetStarts()[gap] + GetOriginX();
		int y = row.GetOrigin() + GetBounds().Y;
		return new Point(x, y);
	}

	internal void FillIndices(int[] indices, int stride, bool reverse)
	{
		if (indices.Length != GetCount())
		{
			throw new NotImplementedException(StringTable.GetString(1522536344));
		}
		int last = GetCount() - 1;
		for (int i = 0; i <= last; ++i)
		{
			int index = reverse ? (GetCount() - i - 1) : i;
			int rowIndex = FindIndex(GetLineEnds(), index);
			RangeMap row = GetRows()[rowIndex];
			int first = row.GetLast() - (row.GetOffset() - 1);
			int local = index - first;
			int gap = FindIndex(row.GetGaps(), local);
			int x = local + row.GetStarts()[gap] + GetOriginX();
			int y = row.GetOrigin() + GetBounds().Y;
			// Each slot gets the offset y * stride + x of the pixel with that index, whichever way
			// the loop runs. With stride 100, pixel 6 of the rectangle example at (7, 4) gives
			// 407.
			indices[index] = y * stride + x;
		}
	}

	internal Rectangle GetBounds()
	{
		return bounds;
	}

	private void SetBounds(Rectangle value)
	{
		bounds = value;
	}

	internal bool IsSameAs(RunLengthRegion other)
	{
		if (other == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522535962));
		}
		// Two empty regions count as equal before any other field is compared.
		if (IsEmpty() && IsEmpty() == other.IsEmpty())
		{
			return true;
		}
		if (GetCount() != other.GetCount())
		{
			return false;
		}
		if (GetBounds().X != other.GetBounds().X || GetBounds().Y != other.GetBounds().Y || GetBounds().Width != other.GetBounds().Width || GetBounds().Height != other.GetBounds().Height)
		{
			return false;
		}
		// Row Origins are compared through rowIndices; each row's Offset, Last, Starts and Gaps
		// are compared next.
		if (GetLineEnds().Length != other.GetLineEnds().Length)
		{
			return false;
		}
		for (int i = 0; i < GetLineEnds().Length; ++i)
		{
			if (GetLineEnds()[i] != other.GetLineEnds()[i])
			{
				return false;
			}
		}
		if (GetRowIndices().Length != other.GetRowIndices().Length)
		{
			return false;
		}
		for (int j = 0; j < GetRowIndices().Length; ++j)
		{
			if (GetRowIndices()[j] != other.GetRowIndices()[j])
			{
				return false;
			}
		}
		if (GetRows().Length != other.GetRows().Length)
		{
			return false;
		}
		for (int k = 0; k < GetRows().Length; ++k)
		{
			RangeMap row = GetRows()[k];
			RangeMap otherRow = other.GetRows()[k];
			if (row.GetOffset() != otherRow.GetOffset())
			{
				return false;
			}
			if (row.GetLast() != otherRow.GetLast())
			{
				return false;
			}
			if (row.GetStarts().Length != otherRow.GetStarts().Length)
			{
				return false;
			}
			for (int l = 0; l < row.GetStarts().Length; ++l)
			{
				if (row.GetStarts()[l] != otherRow.GetStarts()[l])
				{
					return false;
				}
			}
			if (row.GetGaps().Length != otherRow.GetGaps().Length)
			{
				return false;
			}
			for (int m = 0; m < row.GetGaps().Length; ++m)
			{
				if (row.GetGaps()[m] != otherRow.GetGaps()[m])
				{
					return false;
				}
			}
		}
		return true;
	}

	internal static List<T> ToList<T>(T[] items)
	{
		List<T> list = new List<T>(items.Length);
		for (int i = 0; i < items.Length; ++i)
		{
			list.Add(items[i]);
		}
		return list;
	}

	internal RunLengthRegion Intersect(RunLengthRegion other)
	{
		RunLengthRegion first = this;
		RunLengthRegion second = other;
		if (second == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522536165));
		}
		if (second.IsEmpty() || first.IsEmpty())
		{
			return Empty;
		}
		// Bounding boxes that miss each other on either axis share no pixels, so the run-by-run
		// work is skipped.
		if ((first.GetBounds().X < second.GetBounds().X && first.GetBounds().X + first.GetBounds().Width - 1 < second.GetBounds().X) || (second.GetBounds().X < first.GetBounds().X && second.GetBounds().X + second.GetBounds().Width - 1 < first.GetBounds().X))
		{
			return Empty;
		}
		if ((first.GetBounds().Y < second.GetBounds().Y && first.GetBounds().Y + first.GetBounds().Height - 1 < second.GetBounds().Y) || (second.GetBounds().Y < first.GetBounds().Y && second.GetBounds().Y + second.GetBounds().Height - 1 < first.GetBounds().Y))
		{
			return Empty;
		}
		List<RangeMap> list = new List<RangeMap>(first.GetBounds().Height + second.GetBounds().Height - 1);
		IntRange2 key = new IntRange2 { Start = first.GetBounds().Y, End = first.GetBounds().Y + first.GetBounds().Height - 1 };
		IntRange2 otherRange = new IntRange2 { Start = second.GetBounds().Y, End = second.GetBounds().Y + second.GetBounds().Height - 1 };
		IntRange2 common = key.Intersect(otherRange);
		List<Triple<int, int, int>> pairs = new List<Triple<int, int, int>>();
		// Offsets of the shared top line inside each region. FindIndex on rowIndices then picks,
		// in each region, the first stored row whose Origin is at least that offset.
		int firstOffset = common.Start - first.GetBounds().Y;
		int secondOffset = common.Start - second.GetBounds().Y;
		int firstRow = FindIndex(first.GetRowIndices(), firstOffset);
		int secondRow = FindIndex(second.GetRowIndices(), secondOffset);
		// Walks the shared lines and records a pair only where both regions store a row on that
		// line. Each cursor moves past a row once its line is reached.
		for (int i = common.Start, line = 0; i <= common.End; ++i, ++line)
		{
			if (first.GetRows()[firstRow].GetOrigin() - firstOffset == line && second.GetRows()[secondRow].GetOrigin() - secondOffset == line)
			{
				pairs.Add(new Triple<int, int, int>(firstRow, secondRow, line));
			}
			if (first.GetRows()[firstRow].GetOrigin() - firstOffset == line)
			{
				firstRow++;
			}
			if (second.GetRows()[secondRow].GetOrigin() - secondOffset == line)
			{
				secondRow++;
			}
		}
		int minStart = int.MaxValue;
		List<List<IntRange2>> overlapsPerRow = new List<List<IntRange2>>(pairs.Count);
		for (int j = 0; j < pairs.Count; ++j)
		{
			Triple<int, int, int> pair = pairs[j];
			RangeMap row = first.GetRows()[pair.bgqg()];
			RangeMap row2 = second.GetRows()[pair.bgqi()];
			// Every run of one row is intersected with every run of the other, and minStart tracks
			// the smallest overlap Start over all rows.
			IntRange2[] ranges = row.Shift(first.GetOriginX());
			IntRange2[] ranges2 = row2.Shift(second.GetOriginX());
			List<IntRange2> overlaps = new List<IntRange2>(100);
			for (int k = 0; k < ranges.Length; ++k)
			{
				IntRange2 range = ranges[k];
				for (int l = 0; l < ranges2.Length; ++l)
				{
					IntRange2 range2 = ranges2[l];
					IntRange2 overlap = range.Intersect(range2);
					if (!overlap.IsEmpty())
					{
						overlaps.Add(overlap);
					}
				}
			}
			for (int m = 0; m < overlaps.Count; ++m)
			{
				IntRange2 overlap = overlaps[m];
				if (overlap.Start < minStart)
				{
					minStart = overlap.Start;
				}
			}
			overlapsPerRow.Add(overlaps);
		}
		// top is the y of the first row that kept an overlap. Each new row's Origin is its y minus
		// top, and its runs are shifted left by minStart, so the result starts at Origin 0 with
		// originX equal to minStart.
		int? top = null;
		for (int n = 0; n < pairs.Count; ++n)
		{
			Triple<int, int, int> pair = pairs[n];
			RangeMap row = first.GetRows()[pair.bgqg()];
			int y = row.GetOrigin() + first.GetBounds().Y;
			List<IntRange2> overlaps = overlapsPerRow[n];
			if (overlaps.Count <= 0)
			{
				continue;
			}
			if (!top.HasValue)
			{
				top = new int?(y);
			}
			List<IntRange2> shifted = new List<IntRange2>(overlaps.Count);
			for (int index = 0; index < overlaps.Count; ++index)
			{
				IntRange2 overlap = overlaps[index];
				shifted.Add(new IntRange2 { Start = overlap.Start - minStart, End = overlap.End - minStart });
			}
			RangeMap merged = new RangeMap(y - top.Value, shifted.ToArray());
			list.Add(merged);
		}
		if (list.Count > 0)
		{
			return new RunLengthRegion(new Point(minStart, top.Value), list.ToArray());
		}
		return Empty;
	}

	internal RunLengthRegion Translate(int dx, int dy)
	{
		// A region with no rows is recreated as a zero-height rectangle at the moved position.
		if (GetRows().Length == 0)
		{
			return Create(GetBounds().X + dx, GetBounds().Y + dy, GetBounds().Width, GetBounds().Height);
		}
		int minStart = int.MaxValue;
		for (int i = 0; i < GetRows().Length; ++i)
		{
			RangeMap row = GetRows()[i];
			int start = row.GetStarts()[0];
			if (minStart > start)
			{
				minStart = start;
			}
		}
		// The constructor adds minStart back, so the new Bounds.X is Bounds.X + dx. The rows array
		// is shared with this region.
		return new RunLengthRegion(new Point(GetBounds().X + dx - minStart, GetBounds().Y + dy), GetRows());
	}

	/// <summary>
	/// Binary search over ascending values for an entry equal to value, or else the first one above
	/// it. A value past every entry gives the last index, and an empty array gives -1. For [3, 7],
	/// value 5 gives 1 and value 3 gives 0.
	/// </summary>
	private static int FindIndex(int[] values, int value)
	{
		int low = 0;
		int high = values.Length - 1;
		while (low <= high)
		{
			int mid = low + (high - low) / 2;
			if (value == values[mid] || (values[mid] > value && ((mid > 0 && values[mid - 1] < value) || mid == 0)))
			{
				return mid;
			}
			if (value < values[mid])
			{
				high = mid - 1;
			}
			else if (value > values[mid])
			{
				low = mid + 1;
			}
		}
		return values.Length - 1;
	}

	internal int[] GetIndices(int stride, bool reverse)
	{
		int[] array = new int[GetCount()];
		FillIndices(array, stride, reverse);
		return array;
	}

	internal RunLengthRegion ToBitmap(int size)
	{
		Rectangle area = GetBounds();
		// Pads each side by (size - 1) / 2 cells. Size 3 gives padding 1, so a 4 by 2 region
		// becomes a grid 6 wide and 4 tall; size 4 also gives padding 1.
		int padding = (size - 1) / 2;
		byte[][] bits = new byte[2 * padding + area.Height][];
		for (int i = 0; i < bits.Length; ++i)
		{
			byte[] line = new byte[2 * padding + area.Width];
			bits[i] = line;
		}
		for (int j = 0; j < GetCount(); ++j)
		{
			Point point = GetPoint(j);
			byte[] line = bits[padding + (point.Y - GetBounds().Y)];
			line[padding + (point.X - GetBounds().X)] = 1;
		}
		Dilate(bits, size);
		// The grid's top-left cell sits padding cells above and left of the bounds, hence the
		// shifted origin.
		return CreateFromBits(GetBounds().X - padding, GetBounds().Y - padding, bits);
	}

	/// <summary>
	/// Clears every nonzero cell whose four neighbours are all nonzero; cells past the grid edge
	/// count as free. Interior cells are marked 128 first and cleared in a second pass, so cleared
	/// cells cannot make their neighbours look free during the scan. A cell already holding 128 is
	/// cleared as well.
	/// </summary>
	private static void KeepOutline(byte[][] bits)
	{
		for (int i = 0; i < bits.Length; ++i)
		{
			byte[] line = bits[i];
			for (int j = 0; j < line.Length; ++j)
			{
				if (line[j] != 0)
				{
					bool leftFree = j == 0 || line[j - 1] == 0;
					bool rightFree = j == line.Length - 1 || line[j + 1] == 0;
					bool topFree = i == 0 || bits[i - 1][j] == 0;
					bool bottomFree = i == bits.Length - 1 || bits[i + 1][j] == 0;
					if (!(leftFree | rightFree | topFree | bottomFree))
					{
						line[j] = 128;
					}
				}
			}
		}
		for (int k = 0; k < bits.Length; ++k)
		{
			byte[] line = bits[k];
			for (int l = 0; l < line.Length; ++l)
			{
				if (line[l] == 128)
				{
					line[l] = 0;
				}
			}
		}
	}

	/// <summary>
	/// Copies row by row into new arrays as long as source[0]. source needs at least one row and no
	/// row longer than the first.
	/// </summary>
	private static T[][] CloneJagged<T>(T[][] source)
	{
		int height = source.Length;
		int width = source[0].Length;
		T[][] array = new T[height][];
		for (int i = 0; i < height; ++i)
		{
			array[i] = new T[width];
			source[i].CopyTo(array[i], 0);
		}
		return array;
	}

	private sealed class OffsetHelper
	{
		public int Offset;

		/// <summary>
		/// Subtracts Offset, so Offset 3 turns 10 into 7.
		/// </summary>
		internal int ShiftBy(int value)
		{
			return value - Offset;
		}
	}
}
