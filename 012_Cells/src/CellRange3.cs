/*
 * Presents the span start..end of one row or column of a ValueBuffer as a cursor, treating storage
 * entries with a zero handle as empty. The constructor finds the first and last used cells in the
 * span and, when there are two or more, builds a Cursor between them. Random lookups go through
 * SearchRange with oldIndex as a moving hint, while MoveNext walks the Cursor and keeps the
 * current cell in bohn. The row flag picks the axis the span runs along and the column flag
 * reverses index order, so a public index i maps to the absolute position start + i or end - i.
 * Slicing methods return this, new CellRange3 instances over sub-spans, or empty views.
 */
using System;

/// <summary>
/// A slice of a column or row.
/// </summary>
internal sealed class CellRange3:IRangeCursor
{
	/// <summary>
	/// The first and last (inclusive) index of this column or
	/// row.
	/// </summary>
	private readonly int start;
	private readonly int end;
	/// <summary>
	/// Absolute positions of the first and last cells with a nonzero handle inside start..end; both
	/// stay -1 when there are none, and they are equal when exactly one cell is used.
	/// </summary>
	private readonly int firstUsed;
	private readonly int lastUsed;
	/// <summary>
	/// The grid this slice is a slice of.
	/// </summary>
	private readonly ValueBuffer grid;
	/// <summary>
	/// An iterator into the cells.
	/// </summary>
	private readonly Cursor iter;
	/// <summary>
	/// When true the span runs down rows, so RowCount gives its length and ColumnCount gives 1;
	/// otherwise the two swap.
	/// </summary>
	private readonly bool row;
	/// <summary>
	/// When true, public indexes count backwards from end instead of forwards from start.
	/// </summary>
	private readonly bool column;
	/// <summary>
	/// Only stored and returned by GetFlag and SetFlag.
	/// </summary>
	private bool rainbow;
	/// <summary>
	/// Shared target handed to every Extract call.
	/// </summary>
	private readonly CellValue2 cell = new CellValue2();

	/// <summary>
	/// Storage position of the last lookup, passed back to SearchRange as a starting hint; -1
	/// before any lookup and after Reset in the single-cell case.
	/// </summary>
	private int oldIndex = -1;

	public CellRange3(EvalContext grid, Worksheet3 df, ValueBuffer slice, int start, int end, bool row, bool column):base(grid,df)
	{
		this.grid     = slice;
		this.start    = start;
		this.end      = end;
		this.column   = column;
		this.row      = row;

		// TryFindRange fills ii with the storage positions of the first and last entries inside
		// start..end; if it fails, c and r stay -1 and no cursor is built.
		int[] ii = new int[] { -1, -1 };

		int c = -1;
		int r = -1;
		Cursor j = null;

		if ( slice.TryFindRange(this.start, this.end, ii))
		{
			this.oldIndex = ii[0];


			// A zero handle means the entry is empty, so the first used cell must be searched for
			// further on.
			if ( slice.GetHandle(this.oldIndex) != 0)
			{
				this.bohn = slice.Extract(oldIndex, this.cell, 7);
				c = bohn.aktq;
			}
			else
			{
				Cursor temp = slice.BuildRange(start, ii[0], end, ii[1], false);
				// The first position the cursor returns is consumed before the loop. The loop then
				// skips zero-handle entries, and the first used one replaces ii[0]; if the walk
				// runs out, c stays -1.
				temp.ackx();

				while (true)
				{
					oldIndex = temp.ackx();

					if (oldIndex < 0)
					{
						break;
					}
					if (slice.GetHandle(oldIndex) == 0)
					{
						continue;
					}

					bohn = slice.Extract(oldIndex, this.cell, 7);
					c = bohn.aktq;
					ii[0] = oldIndex;
					break;
				}
			}

			if (c > -1)
			{
				// A last entry past the first means the span may hold more than one used cell;
				// otherwise r = c and there is no cursor.
				if (ii[1] > this.oldIndex)
				{
					if (slice.GetHandle(ii[1]) != 0)
					{
						r = slice.IndexOf(ii[1]);
					}
					else
					{
						// The final argument true walks backwards from ii[1] over zero-handle
						// entries, so r becomes the position of the last used cell.
						Cursor temp = slice.BuildRange(c, this.oldIndex, end, ii[1], true);
						temp.ackx();

						do
						{
							this.oldIndex = temp.ackx();
						}
						while (slice.GetHandle(this.oldIndex) == 0);
						r = slice.IndexOf(oldIndex);
						ii[1] = oldIndex;
						// The backward walk moved oldIndex, so it is reset to the first used entry
						// to serve as the search hint.
						this.oldIndex = ii[0];
					}

					// A cursor is built only when the span holds two distinct used positions,
					// running in the direction the column flag selects.
					if ( c < r)
					{
						// starting iterator
						j = slice.BuildRange( c, ii[0], r, ii[1], column);
					}
				}
				else
				{
					r = c;
                    j = null;
				}
			}
		}

		this.iter = j;

		this.firstUsed = c;
		this.lastUsed = r;
	}

	/// <summary>
	/// Creates a copy of the specified slice with the given orientation.
	/// </summary>
	private CellRange3(CellRange3 slice, bool row, bool column):base(slice.bohm, slice.bohl)
	{
		this.grid    = slice.grid;
		this.start   = slice.start;
		this.end     = slice.end;
		this.column  = column;
		this.row     = row;
		this.firstUsed = slice.firstUsed;
		this.lastUsed  = slice.lastUsed;

		// The copy builds its own cursor over the used span in its own direction; an empty slice
		// keeps a null cursor.
		if (this.lastUsed > -1)
		{
			iter = grid.ResolveRange( this.firstUsed, this.lastUsed, column);
		}
		else
		{
			iter = null;
		}
	}

    public override ICursor Transpose()
    {
        return this.Copy(this.bohm, this.row, this.column);
    }

	public override ICursor Slice(EvalContext c)
	{
        return this.Copy(c, this.row, this.column);
	}

    /// <summary>
    /// t becomes the row flag and r the column flag; oldIndex is copied after rpc so the search
    /// hint carries over.
    /// </summary>
    private ICursor Copy(EvalContext c, bool t, bool r)
    {
        CellRange3 res = new CellRange3(this, t, r);
        res.rpc(this);
        res.oldIndex = this.oldIndex;
        return res;
    }


	/// <summary>
	/// Flipping row swaps RowCount with ColumnCount and changes which of x or y ResolveIndex reads.
	/// </summary>
	public override ICursor CreateIterator()
	{
        return this.Copy(this.bohm, !this.row, this.column);
	}

	/// <summary>
	/// Flipping column reverses the index order over the same cells.
	/// </summary>
	public override ICursor CreateSequence()
	{
		return this.Copy(this.bohm, this.row, !this.column);
	}

	public override bool GetFlag()
	{
		return this.rainbow;
	}

    public override void SetFlag(bool value)
	{
		this.rainbow = value;
	}

	/// <summary>
	/// For example, with start 10 and end 19 a row-wise span reports 10 rows and 1 column.
	/// </summary>
	public override int RowCount()
	{
		if (!this.row)
		{
			return 1;
		}
		return this.end - this.start + 1;
	}

	public override int ColumnCount()
	{
		if (this.row)
		{
			return 1;
		}

        return this.end - this.start + 1;
	}

	public override int CellCount()
	{
        return this.end - this.start + 1;
	}

    public override bool IsSingleCell()
    {
        return false;
    }

	public override bool IsRowWise()
	{
		return ! this.row;
	}

	public override bool IsColumnWise()
	{
		return this.row;
	}

	/// <summary>
	/// Maps the public index to an absolute position: with start 10 and end 19, i = 3 gives 13, or
	/// 16 when column is set.
	/// </summary>
	public override CellValue2 ResolveIndex(int x, int y)
	{
        int i = row ? x : y;

        if (column)
		{
			i = end - i;
		}
		else
		{
			i += start;
		}

		if (i < firstUsed || i > lastUsed)
		{
			return null;
		}

		// With one used cell the result is the cell loaded in bohn, so no search is needed.
		if (firstUsed == lastUsed)
		{
			return bohn;
		}

		oldIndex = grid.SearchRange(i, oldIndex);

		// A negative result encodes the insertion point as -(pos) - 1; for example, -5 gives 4.
		// That value becomes the next hint, and the gap reads as null.
		if (oldIndex < 0)
		{
			oldIndex = -oldIndex - 1;
			return null;
		}

		return grid.Extract(oldIndex, cell, bohp);
	}

	public override Cell2 GetValue(int x, int y)
	{
		return Evaluate(y);
	}

	/// <summary>
	/// Follows ResolveIndex, but returns ArgumentSentinels.Empty2 for gaps and caches the
	/// single-cell result in boho.
	/// </summary>
	public override Cell2 Evaluate(int index)
	{
		if (column)
		{
			index = end - index;
		}
		else
		{
			index += start;
		}

		if ( index < firstUsed || index > lastUsed)
		{
			return ArgumentSentinels.Empty2;
		}
		if (firstUsed == lastUsed)
		{
			return boho != null ? boho : (boho = this.bohs());
		}
		oldIndex = grid.SearchRange(index, oldIndex);
		if (oldIndex < 0)
		{
			oldIndex = -oldIndex - 1;
			return ArgumentSentinels.Empty2;
		}
		return bohq(grid.Extract(oldIndex, cell, 4));
	}

	/// <summary>
	/// With several used cells the cursor is rewound; with one, oldIndex -1 lets MoveNext report
	/// that cell once more.
	/// </summary>
	public override void Reset()
	{
		if ( this.firstUsed < this.lastUsed)
		{
			this.iter.acky();
		}
		else if ( this.firstUsed > -1)
		{
			this.oldIndex = -1;
		}
	}

	public override bool Contains(int x, int y)
	{
		return IsValidIndex(y);
	}

	public override bool IsValidIndex(int index)
	{
		if (firstUsed < 0)
		{
			return false;
		}

		if (column)
		{
			index = end - index;
		}
		else
		{
			index += start;
		}

		// An index at or before the first used cell rewinds the cursor and loads the first cell
		// into bohn, clearing the cached boho; in the single-cell case nothing moves.
		if (index <= firstUsed)
		{
			if ( this.firstUsed < this.lastUsed)
			{
				this.iter.acky();
				this.bohn = grid.Extract(iter.ackx(), cell, bohp);
                this.boho = null;
			}
			return true;
		}

		// This check also keeps a single-cell slice, whose cursor may be null, from reaching the
		// cursor call below.
		if ( index > lastUsed)
		{
			return false;
		}

		// Positions the cursor at the absolute index and lets MoveNext land on the next used cell.
		this.iter.ackx(index);

		return MoveNext();
	}

	public override bool MoveNext()
	{
		if ( this.firstUsed < 0)
		{
			return false;
		}

		// In the single-cell case, oldIndex > -1 marks the cell as already returned, so MoveNext
		// succeeds only while oldIndex is -1.
		if (this.firstUsed == this.lastUsed)
		{
			if ( this.oldIndex > -1)
			{
				return false;
			}
			this.oldIndex = 0;
			return true;
		}
		else
		{
			// Each step loads the next used cell into bohn and clears boho so Evaluate recomputes
			// its cached value; a negative position ends the walk.
			int i = this.iter.ackx();
			if (i < 0)
			{
				return false;
			}

			if (grid.GetHandle(i) != 0)
			{
				this.bohn = grid.Extract(i, this.cell, bohp);
				this.boho = null;
			}
			else
			{
				do
				{
					i = this.iter.ackx();
					if (i < 0)
					{
						return false;
					}
				}
				while (this.grid.GetHandle(i) == 0);

				this.bohn = this.grid.Extract(i, this.cell, bohp);
				this.boho = null;
			}
		}
		return true;
	}

	/// <summary>
	/// Offsets of the current cell within the span, counted from start, or from end when reversed;
	/// the axis the span does not run along always reads 0.
	/// </summary>
	public override int CurrentRow()
	{
		if (!this.row)
		{
			return 0;
		}

		if (!this.column)
		{
			return this.bohn.aktq - this.start;
		}
		else
		{
			return this.end - this.bohn.aktq;
		}
	}

	public override int CurrentColumn()
	{
		if (this.row)
		{
			return 0;
		}

		if (!this.column)
		{
			return this.bohn.aktq - this.start;
		}
		else
		{
			return this.end - this.bohn.aktq;
		}
	}

	public override int CurrentIndex()
	{
		if (!this.column)
		{
			return this.bohn.aktq - this.start;
		}
		return this.end - this.bohn.aktq;
	}

	/// <summary>
	/// An empty slice returns an empty scalar or a 1 x ColumnCount view; a row-wise slice returns
	/// the cell at y; otherwise the whole slice is already one column.
	/// </summary>
	public override ICursor Column(int y)
	{
		if (this.lastUsed < 0)
		{
			if (this.row)
			{
				return new ScalarTensorWrapper(ArgumentSentinels.Empty2, ValueKind4.Reference);
			}
			return new EmptyView(ArgumentSentinels.Empty2, ValueKind4.Reference, 1, this.ColumnCount());
		}
		if (this.row)
		{
			return bohr(this.ResolveIndex(y, 0));
		}
		return this;
	}

	/// <summary>
	/// The columns argument is not read here.
	/// </summary>
	public override ICursor SliceWithRange(int row, int Column, int rows, ValueKind4 columns)
	{
		if (this.lastUsed < 0)
		{
			if (this.row)
			{
				return new ScalarTensorWrapper(ArgumentSentinels.Empty2, ValueKind4.Reference);
			}
			return new EmptyView(ArgumentSentinels.Empty2, ValueKind4.Reference, 1, rows);
		}

		if (this.row)
		{
			return bohr(this.ResolveIndex(row, 0));
		}

		// A request covering the whole span returns this instance.
		if (Column == 0 && rows == this.end - this.start + 1)
		{
			return this;
		}

		// With start 10 and end 19, reversed, Column 2 with rows 3 becomes absolute 17, giving the
		// sub-span 15..17; no overlap with the used cells yields an empty view.
		if (this.column)
		{
			Column = this.end - Column;
			if (Column < this.firstUsed || Column - rows >= this.lastUsed)
			{
				return new EmptyView(ArgumentSentinels.Empty2, ValueKind4.Reference, 1, rows);
			}
			return new CellRange3(bohm, bohl, this.grid, Column - rows + 1, Column, false, true);
		}

        // With start 10, Column 2 with rows 3 gives the sub-span 12..14.
        Column += this.start;
		if (Column > this.lastUsed || Column + rows <= this.firstUsed)
		{
			return new EmptyView(ArgumentSentinels.Empty2, ValueKind4.Reference, 1, rows);
		}
		return new CellRange3(bohm, bohl, this.grid, Column, Column + rows - 1, false, false);
	}

	/// <summary>
	/// Mirrors Column with the axes swapped.
	/// </summary>
	public override ICursor GetRow(int columns)
	{
		if (this.lastUsed < 0)
		{
			if (this.row)
			{
				return new EmptyView(ArgumentSentinels.Empty2, ValueKind4.Reference, this.RowCount(), 1);
			}
			return new ScalarTensorWrapper(ArgumentSentinels.Empty2, ValueKind4.Reference);
		}

		if (this.row)
		{
			return this;
		}

		return bohr(this.ResolveIndex(0, columns));
	}

	/// <summary>
	/// Mirrors SliceWithRange for the row-wise orientation; a slice running the other way returns
	/// the cell at row.
	/// </summary>
	public override ICursor ClipRange(int row, int Column, int rows, ValueKind4 columns)
	{
        if (this.lastUsed < 0)
		{
			if (this.row)
			{
				return new EmptyView(ArgumentSentinels.Empty2, ValueKind4.Reference, rows, 1);
			}
			return new ScalarTensorWrapper(ArgumentSentinels.Empty2, ValueKind4.Reference);
		}

		if (this.row)
		{
			if (Column == 0 && rows == this.end - this.start + 1)
			{
				return this;
			}
			
			if (this.column)
			{
				Column = this.end - Column;
				if (Column < this.firstUsed || Column - rows >= this.lastUsed)
				{
					return new EmptyView(ArgumentSentinels.Empty2, ValueKind4.Reference, rows, 1);
				}
				return new CellRange3(bohm, bohl, this.grid, Column - rows + 1, Column, true, true);
			}

            Column += this.start;
			if (Column > this.lastUsed || Column + rows <= this.firstUsed)
			{
				return new EmptyView(ArgumentSentinels.Empty2, ValueKind4.Reference, rows, 1);
			}
			return new CellRange3(bohm, bohl, this.grid, Column, Column + rows - 1, true, false);
		}

		return bohr(this.ResolveIndex(0, row));
	}

	public override ICursor Get(EvalContext context)
	{
		if (this.lastUsed < 0)
		{
			return new EmptyView(ArgumentSentinels.Empty2, ValueKind4.Reference, 1, this.ColumnCount());
		}

		Cell2[] velocipede;

        bool hasFormula = false;

		if (this.lastUsed == this.firstUsed)
		{
			if (this.boho == null)
			{
				this.boho = this.bohs();
			}
			velocipede= new Cell2[]
			{
				this.boho
			};
		}
		else
		{
			// The array covers only the used span and is prefilled with Empty2, so gaps read as
			// empty.
			velocipede= new Cell2[this.lastUsed - this.firstUsed + 1];

			object[] objects= velocipede;

			ArrayHelper.Fill(objects, 0, velocipede.Length, ArgumentSentinels.Empty2);

			this.iter.acky();
			int i;
			while ((i = this.iter.ackx()) >= 0 )
			{
				if ( this.grid.GetHandle(i) != 0)
				{
					CellValue2 df = this.grid.Extract(i, this.cell, 5);
                    if (!hasFormula && df.akts == ValueKind11.Formula)
                        hasFormula = true;
					// Slots count from firstUsed, or back from lastUsed when reversed. With used
					// span 12..15, a cell at 13 lands in slot 1, or in slot 2 when reversed.
					velocipede[this.column ? this.lastUsed - df.aktq : df.aktq - this.firstUsed] = bohq(df);
				}
			}

			// The full pass moved the cursor, so it is put just past the current cell, letting an
			// ongoing MoveNext sequence resume.
			if (this.bohn != null)
			{
				iter.ackx(this.column ? this.bohn.aktq - 1 : this.bohn.aktq + 1);
			}
		}
		// The offset argument is zero or negative: minus the distance from the span's first index
		// to the first stored cell.
		return new ArrayCell(ValueFactory2.BuildTypedArray(velocipede, 0, velocipede.Length, ArgumentSentinels.Empty2), this.row, this.column ? this.lastUsed - this.end : this.start - this.firstUsed, this.ColumnCount(), ValueKind4.Reference, ArgumentSentinels.Empty2, -1, false, hasFormula);
	}

	public override bool IsFiltered()
	{
		return true;
	}

	/// <summary>
	/// These report the used span relative to the span's own indexes, or -1 when the span is empty.
	/// With start 10, end 19 and used 12..15, the first and last are 2 and 5, or 4 and 7 when
	/// reversed.
	/// </summary>
	public override int FirstRow()
	{
		if (this.lastUsed < 0)
		{
			return -1;
		}
		if (!this.row)
		{
			return 0;
		}
		if (!this.column)
		{
			return this.firstUsed - this.start;
		}
		return this.end - this.lastUsed;
	}

	public override int LastRow()
	{
		if (this.lastUsed < 0)
		{
			return -1;
		}
		if (!this.row)
		{
			return 0;
		}
		if (!this.column)
		{
			return this.lastUsed - this.start;
		}
		return this.end - this.firstUsed;
	}

	public override int FirstColumn()
	{
		if (this.lastUsed < 0)
		{
			return -1;
		}
		if (this.row)
		{
			return 0;
		}
		if (!this.column)
		{
			return this.firstUsed - this.start;
		}
		return this.end - this.lastUsed;
	}

	public override int LastColumn()
	{
        if (this.lastUsed < 0)
		{
			return -1;
		}
		if (this.row)
		{
			return 0;
		}
		if (!this.column)
		{
			return this.lastUsed - this.start;
		}
		return end - firstUsed;
	}

	public override int FirstIndex()
	{
		if (this.lastUsed < 0)
		{
			return -1;
		}
		if (!this.column)
		{
			return this.firstUsed - this.start;
		}
		return this.end - this.lastUsed;
	}

	public override int LastIndex()
	{
		if (lastUsed < 0)
		{
			return -1;
		}
		if (!this.column)
		{
			return this.lastUsed - this.start;
		}
		return this.end - this.firstUsed;
	}
}
