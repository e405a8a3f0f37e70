/*
 * Turns per-column and per-row outline levels of a GridDesktop worksheet into group calls. Each
 * public method collects the indices with a positive level. BuildRanges then peels off one level
 * per pass, turning runs of adjacent indices into 1-based ranges. The methods convert each range
 * back to 0-based before grouping. The static currentLevel counter numbers the passes and is reset
 * to zero when the cells are used up.
 */
using System;
using System.Collections;

using Aspose.Cells.GridDesktop;
using Aspose.Cells.GridDesktop.Data;

internal sealed class OutlineGrouper
{
	private struct OutlineRange
	{
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public int Start;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public int End;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public int Level;
	}

	private struct OutlineCell
	{
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public int Index;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public int Level;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public int Remaining;
	}

	private struct GroupKey
	{
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public int Start;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public int End;
	}

	/// <summary>
	/// Shared across calls: BuildRanges increments it once per pass and sets it back to 0 at the
	/// deepest recursion.
	/// </summary>
	private static int currentLevel;

	/// <summary>
	/// Duplicates are removed with Contains, which compares whole boxed structs, Level included.
	/// Each range is grouped with its first column's own outline level and hidden state, not with
	/// the pass level.
	/// </summary>
	public static void GroupOutlineColumns(Worksheet sheet)
	{
		int count = sheet.Columns.Count;
		ArrayList ranges = new ArrayList();
		ArrayList cells = new ArrayList();
		for (int i = 0; i < count; i++)
		{
			GridColumn gridColumn = sheet.Columns[i];
			if (gridColumn.OutlineLevel <= 0)
			{
				continue;
			}
			OutlineCell cell = default(OutlineCell);
			cell.Index = i;
			cell.Level = gridColumn.OutlineLevel;
			cell.Remaining = gridColumn.OutlineLevel;
			cells.Add(cell);
		}
		ranges = BuildRanges(cells);
		ArrayList distinct = new ArrayList();
		for (int j = 0; j < ranges.Count; j++)
		{
			if (!distinct.Contains(ranges[j]))
			{
				distinct.Add(ranges[j]);
			}
		}
		ranges = distinct;
		for (int k = 0; k < ranges.Count; k++)
		{
			OutlineRange range = (OutlineRange)ranges[k];
			// Range bounds are Index + 1, so subtracting 1 gives the column index again.
			GridColumn firstColumn = sheet.Columns[range.Start - 1];
			sheet.GroupColumns(range.Start - 1, range.End - 1, firstColumn.OutlineLevel, firstColumn.Hidden);
		}
	}

	/// <summary>
	/// For each distinct start and end, only the highest pass level is kept. That level, together
	/// with the first row's hidden state, is passed to GroupRows.
	/// </summary>
	public static void GroupOutlineRows(Worksheet sheet)
	{
		int rowsCount = sheet.RowsCount;
		ArrayList ranges = new ArrayList();
		ArrayList cells = new ArrayList();
		for (int i = 0; i <= rowsCount; i++)
		{
			GridRow gridRow = sheet.Rows[i];
			if (gridRow.OutlineLevel <= 0)
			{
				continue;
			}
			OutlineCell cell = default(OutlineCell);
			cell.Index = i;
			cell.Level = gridRow.OutlineLevel;
			cell.Remaining = gridRow.OutlineLevel;
			cells.Add(cell);
		}
		ranges = BuildRanges(cells);
		// GroupKey is a struct, so the Hashtable matches keys by value. Rows 3 to 5 found in pass
		// 1 and again in pass 2 end up at level 2. The order in which groups are applied follows
		// the Hashtable's enumeration order.
		Hashtable levels = new Hashtable();
		for (int j = 0; j < ranges.Count; j++)
		{
			OutlineRange range = (OutlineRange)ranges[j];
			GroupKey key = default(GroupKey);
			key.Start = range.Start;
			key.End = range.End;
			if (levels.ContainsKey(key))
			{
				if ((int)levels[key] < range.Level)
				{
					levels[key] = range.Level;
				}
			}
			else
			{
				levels.Add(key, range.Level);
			}
		}
		foreach (DictionaryEntry item in levels)
		{
			GroupKey groupKey = (GroupKey)item.Key;
			int level = (int)item.Value;
			GridRow firstRow = sheet.Rows[groupKey.Start - 1];
			sheet.GroupRows(groupKey.Start - 1, groupKey.End - 1, level, firstRow.Hidden);
		}
	}

	/// <summary>
	/// Consumes the list: each pass decrements every cell's remaining level, closes runs where the
	/// next index is not adjacent or at the last cell, and drops cells that reach zero before
	/// recursing. Cells at index 2 with level 1 and at indices 3 and 4 with level 2 give range 3 to
	/// 5 at level 1, then range 4 to 5 at level 2.
	/// </summary>
	private static ArrayList BuildRanges(ArrayList cells)
	{
		ArrayList ranges = new ArrayList();
		int start = 0;
		int end = 0;
		for (int i = 0; i < cells.Count; i++)
		{
			OutlineCell cell = (OutlineCell)cells[i];
			bool hasNext = i < cells.Count - 1;
			if (cell.Remaining > 0)
			{
				cell.Remaining--;
				// OutlineCell is a struct, so the decremented copy must be written back or the
				// ArrayList keeps the old value.
				cells[i] = cell;
				if (start <= 0)
				{
					start = cell.Index + 1;
					if (hasNext)
					{
						if (((OutlineCell)cells[i + 1]).Remaining == 0 || ((OutlineCell)cells[i]).Index != ((OutlineCell)cells[i + 1]).Index - 1)
						{
							end = cell.Index + 1;
						}
					}
					else
					{
						end = cell.Index + 1;
					}
				}
				else
				{
					if (i < cells.Count - 1)
					{
						if (((OutlineCell)cells[i + 1]).Remaining == 0 || ((OutlineCell)cells[i]).Index != ((OutlineCell)cells[i + 1]).Index - 1)
						{
							end = cell.Index + 1;
						}
					}
					else if (i >= cells.Count - 1)
					{
						end = cell.Index + 1;
					}
				}
			}
			// A range is emitted as soon as both bounds are set. The bounds are then cleared so
			// the next run starts fresh.
			if (start > 0 && end > 0)
			{
				OutlineRange range = default(OutlineRange);
				range.Start = start;
				range.End = end;
				ranges.Add(range);
				start = 0;
				end = 0;
			}
		}
		// Every range from this pass takes the pass number as its level.
		currentLevel++;
		for (int j = 0; j < ranges.Count; j++)
		{
			OutlineRange source = (OutlineRange)ranges[j];
			OutlineRange leveled = default(OutlineRange);
			leveled.Start = source.Start;
			leveled.End = source.End;
			leveled.Level = currentLevel;
			ranges[j] = leveled;
		}
		// Stepping k back after RemoveAt keeps the element that moved into slot k from being
		// skipped.
		for (int k = 0; k < cells.Count; k++)
		{
			if (((OutlineCell)cells[k]).Remaining <= 0)
			{
				cells.RemoveAt(k);
				k--;
			}
		}
		// Recursion depth equals the largest outline level. An empty list resets the counter for
		// the next caller.
		if (cells.Count > 0)
		{
			ArrayList nested = BuildRanges(cells);
			if (nested.Count > 0)
			{
				ranges.AddRange(nested);
			}
		}
		else
		{
			currentLevel = 0;
		}
		return ranges;
	}
}
