/*
 * Shows a chosen list of an inner cursor's rows as a smaller cursor. Entry i of rows stands for
 * inner row rows[i], and each read, lookup and step is passed to inner with that mapping. position
 * is the current entry, or -1 before iteration. limitRow and limitColumn mark the last inner cell
 * that may still exist; misses from inner pull them back, so lookups past them return false
 * without asking inner. ComputeBounds works out bounds lazily, boundsKnown caches them, and
 * MarkEmpty caches all -1. The ordered paths assume rows ascend.
 */
using System;

internal sealed class FilteredCursor : ForwardingNode
{
	private readonly int[] rows;

	private readonly bool unordered;

	private int position = -1;

	private bool boundsKnown;

	/// <summary>
	/// ComputeBounds stores entry numbers in firstRow and lastRow and inner columns in firstColumn
	/// and lastColumn.
	/// </summary>
	private int firstRow;

	private int lastRow = -1;

	private int firstColumn;

	private int lastColumn;

	private int limitRow;

	private int limitColumn;

	internal FilteredCursor(ICursor source, int[] rowIndexes, bool isUnordered)
		: base(source)
	{
		rows = rowIndexes;
		unordered = isUnordered;
		// A filtered inner gives its last row and column as the starting limits, and a view whose
		// entries all fall outside inner's first and last row is marked empty at once. Otherwise
		// the limits come from the row and column counts.
		if (inner.IsFiltered())
		{
			limitRow = source.LastRow();
			limitColumn = source.LastColumn();
			if (limitRow < 0)
			{
				MarkEmpty();
				return;
			}
			if (unordered)
			{
				int first = source.FirstRow();
				int row = rows[0];
				// Unordered entries can sit anywhere, so each one is tried before deciding none
				// lies in [first, limitRow].
				if (row < first || row > limitRow)
				{
					bool outside = true;
					if (rows.Length > 1)
					{
						for (int i = 1; i < rows.Length; i++)
						{
							row = rows[i];
							if (row >= first && row <= limitRow)
							{
								outside = false;
								break;
							}
						}
					}
					if (outside)
					{
						MarkEmpty();
						return;
					}
				}
			}
			else if (rows[0] > limitRow || rows[rows.Length - 1] < inner.FirstRow())
			{
				MarkEmpty();
				return;
			}
		}
		else
		{
			limitRow = source.RowCount() - 1;
			limitColumn = source.ColumnCount() - 1;
		}
	}

	/// <summary>
	/// Used by Wrap. It shares the same rows array, copies cached bounds and limits, and starts at
	/// position -1 from the field initializer.
	/// </summary>
	private FilteredCursor(FilteredCursor other, ICursor source)
		: base(source)
	{
		rows = other.rows;
		unordered = other.unordered;
		if (other.boundsKnown)
		{
			boundsKnown = true;
			firstRow = other.firstRow;
			lastRow = other.lastRow;
			firstColumn = other.firstColumn;
			lastColumn = other.lastColumn;
		}
		limitRow = other.limitRow;
		limitColumn = other.limitColumn;
	}

	protected override ICursor Wrap(ICursor source)
	{
		return new FilteredCursor(this, source);
	}

	public override int CurrentRow()
	{
		return position;
	}

	public override int CurrentIndex()
	{
		// With 5 inner columns, entry 2 and inner column 3 give 13; IsValidIndex splits such an
		// index back the same way.
		return position * inner.ColumnCount() + inner.CurrentColumn();
	}

	public override int RowCount()
	{
		return rows.Length;
	}

	public override int CellCount()
	{
		return rows.Length * inner.ColumnCount();
	}

	public override bool IsSingleCell()
	{
		if (rows.Length == 1)
		{
			return inner.IsColumnWise();
		}
		return false;
	}

	public override bool IsRowWise()
	{
		return rows.Length == 1;
	}

	public override Cell2 GetValue(int index, int column)
	{
		return inner.GetValue(rows[index], column);
	}

	public override void Reset()
	{
		position = -1;
	}

	/// <summary>
	/// Returns true when inner's lookup at (rows[index], column) lands in that same row. If it
	/// lands on a later row, the remaining entries are scanned, and one equal to the landed row
	/// becomes position and counts as a hit. A false from inner is taken as no cell from there on:
	/// at column 0 the limit moves to the end of the previous row, and at column c it moves to
	/// (row, c - 1). A miss at row 0, column 0 empties the whole view.
	/// </summary>
	public override bool Contains(int index, int column)
	{
		if (boundsKnown && index > lastRow)
		{
			return false;
		}
		int row = rows[index];
		if (unordered)
		{
			int found;
			if (row < limitRow || (row == limitRow && column <= limitColumn))
			{
				if (inner.Contains(row, column))
				{
					found = inner.CurrentRow();
					if (found == row)
					{
						position = index;
						return true;
					}
				}
				else
				{
					found = -1;
					if (column == 0)
					{
						limitRow = row - 1;
						if (row == 0)
						{
							MarkEmpty();
							return false;
						}
						limitColumn = (inner.IsFiltered() ? inner.LastColumn() : (inner.ColumnCount() - 1));
					}
					else
					{
						limitRow = row;
						limitColumn = column - 1;
					}
				}
			}
			else
			{
				found = -1;
			}
			position = index + 1;
			if (position == rows.Length)
			{
				return false;
			}
			int previous = row;
			while (position < rows.Length)
			{
				row = rows[position];
				if (found == row)
				{
					return true;
				}
				// An entry is asked about again only if it is within the limits and either at or
				// after the landed row, or below the row asked before. Entries between the asked
				// row and the landed row are skipped without a lookup.
				if (row <= limitRow && (row != limitRow || column <= limitColumn) && (found <= row || row < previous))
				{
					if (inner.Contains(row, column))
					{
						found = inner.CurrentRow();
						if (found == row)
						{
							return true;
						}
						previous = row;
					}
					else if (column == 0)
					{
						limitRow = row - 1;
						if (row == 0)
						{
							MarkEmpty();
							return false;
						}
						limitColumn = (inner.IsFiltered() ? inner.LastColumn() : (inner.ColumnCount() - 1));
					}
					else
					{
						limitRow = row;
						limitColumn = column - 1;
					}
				}
				position++;
			}
			return false;
		}
		if (row > limitRow || (row == limitRow && column > limitColumn))
		{
			return false;
		}
		if (inner.Contains(row, column))
		{
			int found = inner.CurrentRow();
			if (found == row)
			{
				position = index;
				return true;
			}
			position = index + 1;
			if (position == rows.Length)
			{
				return false;
			}
			while (position < rows.Length)
			{
				row = rows[position];
				if (found == row)
				{
					return true;
				}
				// Entries below the landed row are skipped. Because entries ascend, an entry past
				// the limits or a second miss ends the search with false.
				if (found <= row)
				{
					if (row > limitRow || (row == limitRow && column > limitColumn))
					{
						return false;
					}
					if (inner.Contains(row, column))
					{
						found = inner.CurrentRow();
						if (found == row)
						{
							return true;
						}
					}
					else
					{
						if (column == 0)
						{
							limitRow = row - 1;
							limitColumn = (inner.IsFiltered() ? inner.LastColumn() : (inner.ColumnCount() - 1));
						}
						else
						{
							limitRow = row;
							limitColumn = column - 1;
						}
						return false;
					}
				}
				position++;
			}
			return false;
		}
		if (column == 0)
		{
			limitRow = row - 1;
			if (row == 0)
			{
				MarkEmpty();
			}
			else
			{
				limitColumn = (inner.IsFiltered() ? inner.LastColumn() : (inner.ColumnCount() - 1));
			}
		}
		else
		{
			limitRow = row;
			limitColumn = column - 1;
		}
		return false;
	}

	public override bool IsValidIndex(int index)
	{
		int columns = inner.ColumnCount();
		return Contains(index / columns, index % columns);
	}

	/// <summary>
	/// The first call starts at entry 0: row 0 is reached by resetting inner and stepping to its
	/// first cell, and any other row by a lookup at column 0. Later calls step inner once, then
	/// match the row it lands on against the entries that follow, as Contains does at column 0.
	/// </summary>
	public override bool MoveNext()
	{
		int row;
		int found;
		bool moved;
		bool started = position >= 0;
		if (position < 0)
		{
			if (boundsKnown && firstRow < 0)
			{
				return false;
			}
			position = 0;
			row = rows[0];
			if (row == 0)
			{
				inner.Reset();
				moved = inner.MoveNext();
			}
			else
			{
				moved = inner.Contains(row, 0);
			}
		}
		else
		{
			row = rows[position];
			moved = inner.MoveNext();
		}
		if (unordered)
		{
			if (moved)
			{
				found = inner.CurrentRow();
				if (found == row)
				{
					return true;
				}
			}
			else
			{
				found = -1;
				// Only a miss on the first lookup says this row is empty; running out after it still
				// leaves the current row holding cells.
				if (!started)
				{
					limitRow = row - 1;
					if (row == 0)
					{
						MarkEmpty();
						return false;
					}
					limitColumn = (inner.IsFiltered() ? inner.LastColumn() : (inner.ColumnCount() - 1));
				}
			}
			position++;
			if (position == rows.Length)
			{
				return false;
			}
			int previous = row;
			while (position < rows.Length)
			{
				row = rows[position];
				if (found == row)
				{
					return true;
				}
				if (row <= limitRow && (found <= row || row < previous))
				{
					if (inner.Contains(row, 0))
					{
						found = inner.CurrentRow();
						if (found == row)
						{
							return true;
						}
						previous = row;
					}
					else
					{
						limitRow = row - 1;
						if (row == 0)
						{
							MarkEmpty();
							return false;
						}
						limitColumn = (inner.IsFiltered() ? inner.LastColumn() : (inner.ColumnCount() - 1));
					}
				}
				position++;
			}
			return false;
		}
		if (moved)
		{
			found = inner.CurrentRow();
			if (found == row)
			{
				return true;
			}
			while (position < rows.Length)
			{
				row = rows[position];
				if (found == row)
				{
					return true;
				}
				if (found <= row)
				{
					if (row > limitRow)
					{
						return false;
					}
					if (inner.Contains(row, 0))
					{
						found = inner.CurrentRow();
						if (found == row)
						{
							return true;
						}
					}
					else
					{
						limitRow = row - 1;
						if (row == 0)
						{
							MarkEmpty();
						}
						else
						{
							limitColumn = (inner.IsFiltered() ? inner.LastColumn() : (inner.ColumnCount() - 1));
						}
						return false;
					}
				}
				position++;
			}
			return false;
		}
		// When the first lookup finds nothing, nothing remains at or after this row.
		if (!started && row <= limitRow)
		{
			limitRow = row - 1;
			if (row == 0)
			{
				MarkEmpty();
			}
			else
			{
				limitColumn = (inner.IsFiltered() ? inner.LastColumn() : (inner.ColumnCount() - 1));
			}
		}
		return false;
	}

	public override Cell2 Current()
	{
		return inner.Current();
	}

	public override ICursor Column(int index)
	{
		return inner.Column(rows[index]);
	}

	public override ICursor SliceWithRange(int index, int start, int end, ValueKind4 kind)
	{
		return inner.SliceWithRange(rows[index], start, end, kind);
	}

	/// <summary>
	/// A column-wise inner returns this view itself. Otherwise the row inner gives for index is
	/// wrapped in a new view over the same entries.
	/// </summary>
	public override ICursor GetRow(int index)
	{
		if (inner.IsColumnWise())
		{
			return this;
		}
		return new FilteredCursor(inner.GetRow(index), rows, unordered);
	}

	/// <summary>
	/// Before bounds are cached, this checks once, while lastRow is still negative, whether inner's
	/// last or first row excludes every entry. If so it marks the view empty and returns true; with
	/// rows {4, 9} and inner's last row 3, the view is empty. It returns false while any entry may
	/// hold cells, and true once bounds are cached.
	/// </summary>
	public override bool IsFiltered()
	{
		if (!boundsKnown)
		{
			if (lastRow < 0 && inner.IsFiltered())
			{
				lastRow = inner.LastRow();
				if (lastRow < 0)
				{
					MarkEmpty();
					return true;
				}
				if (lastRow == rows[0])
				{
					return false;
				}
				if (lastRow < rows[0])
				{
					if (unordered)
					{
						for (int i = 1; i < rows.Length; i++)
						{
							if (rows[i] <= lastRow)
							{
								return false;
							}
						}
					}
					MarkEmpty();
					return true;
				}
				firstRow = inner.FirstRow();
				if (firstRow > rows[rows.Length - 1])
				{
					if (unordered)
					{
						for (int j = rows.Length - 2; j > -1; j--)
						{
							if (rows[j] >= firstRow)
							{
								return false;
							}
						}
					}
					MarkEmpty();
					return true;
				}
			}
			return false;
		}
		return boundsKnown;
	}

	public override int LastRow()
	{
		if (!boundsKnown)
		{
			ComputeBounds();
		}
		return lastRow;
	}

	public override int LastColumn()
	{
		if (!boundsKnown)
		{
			ComputeBounds();
		}
		return lastColumn;
	}

	public override int FirstRow()
	{
		if (!boundsKnown)
		{
			ComputeBounds();
		}
		return firstRow;
	}

	public override int FirstColumn()
	{
		if (!boundsKnown)
		{
			ComputeBounds();
		}
		return firstColumn;
	}

	public override int FirstIndex()
	{
		if (!boundsKnown)
		{
			ComputeBounds();
		}
		// For an empty view with 5 inner columns this gives -1 * 5 - 1 = -6.
		return firstRow * inner.ColumnCount() + firstColumn;
	}

	public override int LastIndex()
	{
		if (!boundsKnown)
		{
			ComputeBounds();
		}
		return lastRow * inner.ColumnCount() + lastColumn;
	}

	private void MarkEmpty()
	{
		boundsKnown = true;
		firstRow = (lastRow = (firstColumn = (lastColumn = -1)));
	}

	/// <summary>
	/// Looks up each entry within the limits at column 0 to find its first cell and walks or probes
	/// the row for its last. It records the first and last entries with cells, the smallest first
	/// column and the largest last column. The walk uses inner directly before iteration or when
	/// inner's flag is set. Otherwise it uses inner.Transpose() when that is not null, or else
	/// inner with its position saved and later restored by a lookup.
	/// </summary>
	private void ComputeBounds()
	{
		ICursor cursor;
		int savedRow;
		int savedColumn;
		if (position < 0 || ((ComponentBase)inner).GetFlag())
		{
			cursor = inner;
			savedRow = (savedColumn = -1);
		}
		else
		{
			cursor = inner.Transpose();
			if (cursor != null)
			{
				savedRow = (savedColumn = -1);
			}
			else
			{
				cursor = inner;
				savedRow = cursor.CurrentRow();
				savedColumn = cursor.CurrentColumn();
				if (savedRow < 0 || savedColumn < 0 || savedRow >= cursor.RowCount() || savedColumn >= cursor.ColumnCount())
				{
					savedRow = (savedColumn = -1);
				}
			}
		}
		int maxColumn = (cursor.IsFiltered() ? cursor.LastColumn() : (cursor.ColumnCount() - 1));
		int minFound = -1;
		int maxFound = -1;
		for (int i = 0; i < rows.Length; i++)
		{
			int row = rows[i];
			if (row <= limitRow)
			{
				if (!cursor.Contains(row, 0))
				{
					if (row == 0)
					{
						MarkEmpty();
						return;
					}
					limitRow = row - 1;
					limitColumn = (cursor.IsFiltered() ? cursor.LastColumn() : (cursor.ColumnCount() - 1));
					if (!unordered)
					{
						break;
					}
				}
				if (cursor.CurrentRow() != row)
				{
					continue;
				}
				lastRow = i;
				int column = cursor.CurrentColumn();
				if (minFound < 0)
				{
					firstRow = i;
					minFound = column;
					maxFound = column;
				}
				else if (column < minFound)
				{
					minFound = column;
				}
				// Once maxFound is the last possible column, no row can widen it, so this row's
				// end is not searched.
				if (maxFound == maxColumn)
				{
					continue;
				}
				// A row starting at or just before maxFound is walked to its end; one starting
				// further left is only probed past maxFound. With maxFound 5 and a row starting at
				// column 2, column 6 is probed; if that lands in the row at 7 and the row ends at
				// 9, maxFound becomes 9.
				if (column >= maxFound - 1)
				{
					bool rowEnded = true;
					while (cursor.MoveNext())
					{
						if (cursor.CurrentRow() != row)
						{
							rowEnded = false;
							break;
						}
						column = cursor.CurrentColumn();
					}
					// Running out of cells inside this row means nothing follows it, so the limit
					// becomes the row's last cell.
					if (rowEnded && limitRow >= row)
					{
						limitRow = row;
						limitColumn = column;
					}
					if (column > maxFound)
					{
						maxFound = column;
					}
				}
				else
				{
					if (maxFound >= maxColumn || (limitRow <= row && (limitRow != row || limitColumn <= maxFound)))
					{
						continue;
					}
					if (!cursor.Contains(row, maxFound + 1))
					{
						if (limitRow >= row)
						{
							limitRow = row;
							limitColumn = maxFound;
						}
					}
					else if (cursor.CurrentRow() == row)
					{
						column = cursor.CurrentColumn();
						bool rowEnded = true;
						while (cursor.MoveNext())
						{
							if (cursor.CurrentRow() != row)
							{
								rowEnded = false;
								break;
							}
							column = cursor.CurrentColumn();
						}
						if (rowEnded && limitRow >= row)
						{
							limitRow = row;
							limitColumn = column;
						}
						maxFound = column;
					}
				}
			}
			else if (!unordered)
			{
				break;
			}
		}
		if (minFound < 0)
		{
			MarkEmpty();
		}
		else
		{
			boundsKnown = true;
			firstColumn = minFound;
			lastColumn = maxFound;
		}
		// Puts inner back where the iteration left it; a separate cursor gets its flag set
		// instead.
		if (savedRow > -1)
		{
			cursor.Contains(savedRow, savedColumn);
		}
		else if (cursor != inner)
		{
			((ComponentBase)cursor).SetFlag(true);
		}
	}
}
