/*
 * Presents zsq as a one-dimensional range. It is laid out as a column when zsq.IsColumnWise is
 * true at construction and as a row otherwise. Only indices below the source's CellCount, captured
 * once, reach zsq; later ones give ErrorValue.NotAvailable. The shape properties swap with
 * orientation, and Reset rewinds zsq and sets both tracked indices to -1.
 */
using System;

internal abstract class RangeViewBase : TransformBase
{
	public RangeViewBase(ICursor source, int size) : base(source)
	{
		this.Size = size;
		this.HasBounds = this.zsq.IsColumnWise;
		this.StartIndex = source.CellCount;
	}

	public override Cell2 GetSubRange(int row, int column)
	{
		Cell2 result;
		if (this.HasBounds)
		{
			// A column reads only the row index, and a row reads only the column index. With
			// StartIndex 3 in a column, (2, 7) reads zsq at (2, 0), while (3, 0) gives
			// NotAvailable.
			if (row < this.StartIndex)
			{
				result = this.zsq.GetValue(row, 0);
				return result;
			}
		}
		else if (column < this.StartIndex)
		{
			result = this.zsq.GetValue(0, column);
			return result;
		}
		result = ErrorValue.NotAvailable;
		return result;
	}

	public override Cell2 GetItem(int index)
	{
		Cell2 result;
		if (index < this.StartIndex)
		{
			result = this.zsq.Evaluate(index);
		}
		else
		{
			result = ErrorValue.NotAvailable;
		}
		return result;
	}

	public override bool IsInRange(int row, int column)
	{
		// Only the index along the range's axis is checked.
		return this.IsValidIndex(this.HasBounds ? row : column);
	}

	public override void Reset()
	{
		this.zsq.Reset();
		this.CurrentIndex = -1;
		this.IsReset = true;
		this.LastIndex = -1;
	}

	public override int Dimension
	{
		get
		{
			int result;
			// A column of Size 5 reports Dimension 5 and Stride 1; a row of Size 5 reports
			// Dimension 1 and Stride 5.
			if (this.HasBounds)
			{
				result = this.Size;
			}
			else
			{
				result = 1;
			}
			return result;
		}
	}

	public override int Stride
	{
		get
		{
			int result;
			if (this.HasBounds)
			{
				result = 1;
			}
			else
			{
				result = this.Size;
			}
			return result;
		}
	}

	public override int Span
	{
		get
		{
			return this.Size;
		}
	}

	public override int Offset
	{
		get
		{
			int result;
			if (this.HasBounds)
			{
				result = this.CurrentIndex;
			}
			else
			{
				result = 0;
			}
			return result;
		}
	}

	public override int Anchor
	{
		get
		{
			int result;
			if (this.HasBounds)
			{
				result = 0;
			}
			else
			{
				result = this.CurrentIndex;
			}
			return result;
		}
	}

	public override int Cursor
	{
		get
		{
			return this.CurrentIndex;
		}
	}

	public override bool IsEmpty
	{
		get
		{
			return false;
		}
	}

	public override bool IsUnbounded
	{
		get
		{
			return !this.HasBounds;
		}
	}

	public override bool IsBounded
	{
		get
		{
			return this.HasBounds;
		}
	}

	public override ICursor Slice(int index)
	{
		ICursor result;
		// Slicing along the range's axis yields that single cell as a scalar, and slicing the
		// other axis returns this view unchanged; Tail mirrors this for the row case.
		if (this.HasBounds)
		{
			result = new ScalarTensorWrapper(this.GetSubRange(index, 0), this.Context);
		}
		else
		{
			result = this;
		}
		return result;
	}

	public override ICursor Tail(int index)
	{
		ICursor result;
		if (this.HasBounds)
		{
			result = this;
		}
		else
		{
			result = new ScalarTensorWrapper(this.GetSubRange(0, index), this.Context);
		}
		return result;
	}

	protected readonly int StartIndex;

	protected readonly int Size;

	protected readonly bool HasBounds;

	protected bool IsReset;

	protected int LastIndex;

	protected int CurrentIndex;
}
