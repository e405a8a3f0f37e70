/*
 * Holds FilterList2 entries, each identified by a (row, column) pair read through GetStartIndex
 * and GetEndIndex, together with the owning Worksheet3. Lookups are linear scans. FindOrAdd
 * appends a new entry when no pair matches, and the string overloads first convert a cell name to
 * row and column. AdjustRows and AdjustColumns keep entries in line with inserted rows or columns
 * (positive count) or deleted ones (negative count), shifting or dropping them. The Merge methods
 * copy matching entries from another collection to a target position, creating entries through
 * FindOrAdd where none exist.
 */
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed class CellRangeCollection3 : CollectionBase
{
	internal CellRangeCollection3(Worksheet3 owner)
	{
		this.owner = owner;
	}

	internal Worksheet3 GetSourceList()
	{
		return this.owner;
	}

	public int FindOrAdd(int row, int column)
	{
		for (int i = 0; i < base.Count; i++)
		{
			FilterList2 range = (FilterList2)base.InnerList[i];
			if (range.GetStartIndex() == row && range.GetEndIndex() == column)
			{
				return i;
			}
		}
		FilterList2 added = new FilterList2(this, row, column);
		base.InnerList.Add(added);
		// The new entry is always appended, so its index is Count - 1.
		return base.Count - 1;
	}

	public int FindOrAdd(string cellName)
	{
		int row = 0;
		int column = 0;
		DateConverter3.bbyy(cellName, out row, out column);
		return this.FindOrAdd(row, column);
	}

	[IndexerName("Item")]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public FilterList2 this[int index]
	{
		get
		{
			return (FilterList2)base.InnerList[index];
		}
	}

	public FilterList2 Find(int row, int column)
	{
		for (int i = 0; i < base.Count; i++)
		{
			FilterList2 range = (FilterList2)base.InnerList[i];
			if (range.GetStartIndex() == row && range.GetEndIndex() == column)
			{
				return range;
			}
		}
		// Unlike FindOrAdd, a miss adds nothing and returns null.
		return null;
	}

	public FilterList2 Find(string cellName)
	{
		int row = 0;
		int column = 0;
		DateConverter3.bbyy(cellName, out row, out column);
		return this.Find(row, column);
	}

	internal void CopyFrom(CellRangeCollection3 source)
	{
		// Existing entries are discarded first. Each copy is created with this collection as its
		// owner before its contents are copied.
		base.InnerList.Clear();
		for (int i = 0; i < source.InnerList.Count; i++)
		{
			FilterList2 range = (FilterList2)source.InnerList[i];
			FilterList2 copy = new FilterList2(this, range.GetStartIndex(), range.GetEndIndex());
			copy.CopyFrom(range);
			base.InnerList.Add(copy);
		}
	}

	internal void AdjustRows(int index, int count)
	{
		for (int i = 0; i < base.Count; i++)
		{
			FilterList2 range = (FilterList2)base.InnerList[i];
			// Entries above the changed row are left alone.
			if (range.GetStartIndex() >= index)
			{
				if (count < 0)
				{
					// On deletion, rows index through index - count - 1 disappear. With index 5
					// and count -2, entries on rows 5 and 6 are removed, and an entry on row 8
					// moves to row 6.
					if (index - count - 1 >= range.GetStartIndex())
					{
						int removeAt = i;
						// Stepping i back makes the loop revisit the slot that the next entry
						// slides into after RemoveAt.
						i--;
						this.RemoveAt(removeAt);
						continue;
					}
					range.SetStartIndex(range.GetStartIndex() + count);
				}
				else
				{
					// On insertion, every entry at or below index shifts down by count.
					range.SetStartIndex(range.GetStartIndex() + count);
				}
			}
		}
	}

	internal void AdjustColumns(int index, int count)
	{
		for (int i = 0; i < base.Count; i++)
		{
			FilterList2 range = (FilterList2)base.InnerList[i];
			if (range.GetEndIndex() >= index)
			{
				if (count < 0)
				{
					// This uses the same deletion rule as AdjustRows, applied to the column value.
					if (index - count - 1 >= range.GetEndIndex())
					{
						int removeAt = i;
						i--;
						this.RemoveAt(removeAt);
						continue;
					}
					range.SetEndIndex(range.GetEndIndex() + count);
				}
				else
				{
					range.SetEndIndex(range.GetEndIndex() + count);
				}
			}
		}
	}

	internal void MergeRows(CellRangeCollection3 source, int start, int count, int target)
	{
		int total = source.Count;
		for (int i = 0; i < total; i++)
		{
			FilterList2 range = (FilterList2)source.InnerList[i];
			if (range.GetStartIndex() >= start)
			{
				// Only rows in the half-open range [start, start + count) are copied, and each
				// keeps its offset. With start 3 and target 10, row 4 maps to row 11 in the same
				// column.
				if (range.GetStartIndex() < start + count)
				{
					int offset = range.GetStartIndex() - start;
					int index = this.FindOrAdd(target + offset, range.GetEndIndex());
					((FilterList2)base.InnerList[index]).CopyFrom(range);
				}
			}
		}
	}

	internal void MergeColumns(CellRangeCollection3 source, int start, int count, int target)
	{
		int total = source.Count;
		for (int i = 0; i < total; i++)
		{
			FilterList2 range = (FilterList2)source.InnerList[i];
			if (range.GetEndIndex() >= start)
			{
				// The half-open column range is mapped the same way, and each copy keeps its row.
				if (range.GetEndIndex() < start + count)
				{
					int offset = range.GetEndIndex() - start;
					int index = this.FindOrAdd(range.GetStartIndex(), target + offset);
					((FilterList2)base.InnerList[index]).CopyFrom(range);
				}
			}
		}
	}

	internal void MergeBlock(CellRangeCollection3 source, int firstRow, int firstColumn, int lastRow, int lastColumn, int targetRow, int targetColumn)
	{
		int total = source.Count;
		for (int i = 0; i < total; i++)
		{
			FilterList2 range = (FilterList2)source.InnerList[i];
			if (range.GetStartIndex() >= firstRow)
			{
				// Unlike MergeRows, the block bounds are inclusive at both ends for rows and
				// columns. Each copy keeps its row and column offsets from the block's top-left
				// corner.
				if (range.GetStartIndex() <= lastRow && range.GetEndIndex() >= firstColumn && range.GetEndIndex() <= lastColumn)
				{
					int rowOffset = range.GetStartIndex() - firstRow;
					int columnOffset = range.GetEndIndex() - firstColumn;
					int index = this.FindOrAdd(targetRow + rowOffset, targetColumn + columnOffset);
					((FilterList2)base.InnerList[index]).CopyFrom(range);
				}
			}
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[TrackedAttribute]
	private Worksheet3 owner;
}
