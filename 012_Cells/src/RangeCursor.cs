/*
 * Presents length cells as one row when wrapAround is false or one column when it is true, sharing
 * a single position. MoveNext, Contains and IsValidIndex write position, and the Current members
 * read it, so a read only makes sense after one of those moves. Values come from Evaluate on the
 * index along the active axis. Sub-ranges that are neither the whole range nor one cell come from
 * the subclass through CreateSlice.
 */
using System.Runtime.CompilerServices;

internal abstract class RangeCursor : CellRange7
{
	protected readonly int length;

	protected readonly bool wrapAround;

	/// <summary>
	/// -1 is before the first cell, so the first MoveNext lands on 0; Reset puts it back.
	/// </summary>
	protected int position = -1;

	/// <summary>
	/// Only stored and returned here; nothing in this class reads it.
	/// </summary>
	private bool flag;

	internal RangeCursor(int length, bool wrapAround)
	{
		this.length = length;
		this.wrapAround = wrapAround;
	}

	[SpecialName]
	public override bool GetFlag()
	{
		return flag;
	}

	[SpecialName]
	public override void SetFlag(bool value)
	{
		flag = value;
	}

	[SpecialName]
	public override int RowCount()
	{
		if (!wrapAround)
		{
			return 1;
		}

		return length;
	}

	[SpecialName]
	public override int ColumnCount()
	{
		if (!wrapAround)
		{
			return length;
		}

		return 1;
	}

	[SpecialName]
	public override int CellCount()
	{
		return length;
	}

	[SpecialName]
	public override bool IsSingleCell()
	{
		return length == 1;
	}

	[SpecialName]
	public override bool IsRowWise()
	{
		if (!wrapAround)
		{
			return true;
		}

		// A length of 1 is both row-wise and column-wise.
		return length == 1;
	}

	[SpecialName]
	public override bool IsColumnWise()
	{
		if (wrapAround)
		{
			return true;
		}

		return length == 1;
	}

	public override Cell2 GetValue(int row, int column)
	{
		// The coordinate on the inactive axis is ignored. For example, row-shaped GetValue(5, 2)
		// evaluates index 2.
		return Evaluate((!wrapAround) ? column : row);
	}

	public override void Reset()
	{
		position = -1;
	}

	public override bool Contains(int row, int column)
	{
		if (wrapAround)
		{
			// Only the upper bound is tested, and a successful test also moves the cursor to that
			// index.
			if (row >= length)
			{
				return false;
			}

			position = row;
		}
		else
		{
			if (column >= length)
			{
				return false;
			}

			position = column;
		}

		return true;
	}

	public override bool IsValidIndex(int index)
	{
		if (index >= length)
		{
			return false;
		}

		position = index;
		return true;
	}

	public override bool MoveNext()
	{
		// The increment happens before the check, so position keeps growing on calls made after
		// the end. For example, with length 3, the calls return true three times, then false with
		// position 3.
		position++;
		if (position >= length)
		{
			return false;
		}

		return true;
	}

	[SpecialName]
	public override int CurrentRow()
	{
		if (!wrapAround)
		{
			return 0;
		}

		return position;
	}

	[SpecialName]
	public override int CurrentColumn()
	{
		if (!wrapAround)
		{
			return position;
		}

		return 0;
	}

	[SpecialName]
	public override int CurrentIndex()
	{
		return position;
	}

	/// <summary>
	/// Intentionally empty: this cursor does not react to an evaluation context.
	/// </summary>
	public override void Handle(EvalContext context)
	{
	}

	[SpecialName]
	public override bool IsFiltered()
	{
		return true;
	}

	[SpecialName]
	public override int LastRow()
	{
		if (!wrapAround)
		{
			return 0;
		}

		return length - 1;
	}

	[SpecialName]
	public override int FirstRow()
	{
		return 0;
	}

	[SpecialName]
	public override int LastColumn()
	{
		if (!wrapAround)
		{
			return length - 1;
		}

		return 0;
	}

	[SpecialName]
	public override int FirstColumn()
	{
		return 0;
	}

	public override ICursor Column(int index)
	{
		// A row-shaped cursor is its own single column view; a column-shaped one wraps just the
		// value at that row.
		if (!wrapAround)
		{
			return this;
		}

		return new ScalarTensorWrapper(GetValue(index, 0));
	}

	public override ICursor SliceWithRange(int index, int start, int count, ValueKind4 kind)
	{
		if (wrapAround)
		{
			return new ScalarTensorWrapper(GetValue(index, 0));
		}

		// The full span returns this cursor, a count of 1 wraps one value, and anything else asks
		// the subclass for a slice.
		if (start == 0 && count == length)
		{
			return this;
		}

		if (count == 1)
		{
			return new ScalarTensorWrapper(GetValue(index, start));
		}

		return CreateSlice(start, count);
	}

	public override ICursor GetRow(int index)
	{
		if (wrapAround)
		{
			return this;
		}

		return new ScalarTensorWrapper(GetValue(0, index));
	}

	public override ICursor ClipRange(int index, int start, int count, ValueKind4 kind)
	{
		if (!wrapAround)
		{
			return new ScalarTensorWrapper(GetValue(0, index));
		}

		if (start == 0 && count == length)
		{
			return this;
		}

		return CreateSlice(start, count);
	}

	protected abstract ICursor CreateSlice(int start, int count);
}
