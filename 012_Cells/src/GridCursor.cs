/*
 * Walks a grid row by row, returning cells from an underlying source where it has them and
 * ErrorValue.NotAvailable elsewhere. bdzr and bdzs hold the current row and column, and bdzq tells
 * whether that position is backed by the source. bxna and bxnb hold the source's pending position,
 * and bdzp tells whether it is valid. Seek sets this state and Advance moves from it.
 */
using System;

internal sealed partial class GridCursor : CursorBase3
{
	public override ICursor Duplicate()
	{
		// A null transposed source yields null rather than a cursor.
		ICursor result = zsq.Transpose();
		if (result == null)
		{
			return null;
		}
		return new GridCursor(result, akuj);
	}

	public override ICursor Slice(EvalContext context)
	{
            GridCursor cursor = this;
		return new GridCursor(cursor.zsq.Slice(context), cursor.akuj);
	}

	public override bool Seek(int row, int column)
	{
		// Before column akuk the source is searched. At or past akuk the cursor stands unbacked at
		// the requested spot and looks ahead to row+1, column 0.
		if (column < akuk)
		{
			if (zsq.Contains(row, column))
			{
				bdzp = true;
				bxna = zsq.CurrentRow();
				bxnb = zsq.CurrentColumn();
				// A hit on the requested row starts the cursor backed at the source's column. A
				// hit on a later row starts it unbacked at akuk.
				if (bxna == row)
				{
					bdzr = bxna;
					bdzs = bxnb;
					bdzq = true;
				}
				else
				{
					bdzr = row;
					bdzs = akuk;
					bdzq = false;
				}
			}
			else
			{
				bdzp = false;
				bdzq = false;
				bdzr = row;
				bdzs = akuk;
			}
		}
		else
		{
			bdzr = row;
			bdzs = column;
			bdzq = false;
			row++;
			// The look-ahead happens only while the next row is below akul.
			if (row < akul && zsq.Contains(row, 0))
			{
				bdzp = true;
				bxna = zsq.CurrentRow();
				bxnb = zsq.CurrentColumn();
			}
			else
			{
				bdzp = false;
			}
		}
		return true;
	}

	public override bool Advance()
	{
		// When backed, the source moves forward. Staying on the row keeps the cursor backed, while
		// leaving the row or running out of cells drops it to unbacked at akuk.
		if (bdzq)
		{
			if (zsq.MoveNext())
			{
				bxna = zsq.CurrentRow();
				bxnb = zsq.CurrentColumn();
				if (bxna == bdzr)
				{
					bdzs = zsq.CurrentColumn();
				}
				else
				{
					bdzq = false;
					bdzs = akuk;
				}
			}
			else
			{
				bdzp = false;
				bdzq = false;
				bdzs = akuk;
			}
		}
		else
		{
			// When unbacked, the cursor steps one column and wraps at akuj to the next row,
			// resuming backed if the pending position is on that row. With akuj 3 and akul 2, row
			// 0 column 2 moves to row 1, and a wrap from row 1 returns false.
			bdzs++;
			if (bdzs >= akuj)
			{
				bdzr++;
				if (bdzr >= akul)
				{
					return false;
				}
				if (bdzp && bdzr == bxna)
				{
					bdzs = bxnb;
					bdzq = true;
				}
				else
				{
					bdzs = akuk;
				}
			}
		}
		return true;
	}

	public override Cell2 CurrentCell()
	{
		if (!bdzq)
		{
			// Unbacked positions read as not available.
			return ErrorValue.NotAvailable;
		}
		return zsq.Current();
	}

	public override Cell2 StartCell()
	{
            GridCursor cursor = this;
		return cursor.zsq.MinValue();
	}

	public override Cell2 EndCell()
	{
            GridCursor cursor = this;
		return cursor.zsq.FirstDefined();
	}

	public override bool IsEmpty()
	{
            GridCursor cursor = this;
		return cursor.zsq.IsFiltered();
	}

	public override int Offset()
	{
		return 0;
	}

	public override int LastRow()
	{
            GridCursor cursor = this;
		return cursor.akul - 1;
	}

	public override int MinRow()
	{
		// A negative answer from the source falls back to akuk.
		int num = zsq.FirstColumn();
		if (num < 0)
		{
			return akuk;
		}
		return num;
	}

	public override int LastColumn()
	{
            GridCursor cursor = this;
		return cursor.akuj - 1;
	}

	public override int MinColumn()
	{
		int num = zsq.FirstIndex();
		if (num < 0)
		{
			return akuk;
		}
		return num;
	}

	public override int CellCount()
	{
            GridCursor cursor = this;
		return cursor.akuj * cursor.akul - 1;
	}
}
