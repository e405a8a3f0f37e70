/*
 * Presents one cell as an array of rowCount by columnCount in which every position yields that
 * same cell. Item, format, value and write calls all pass through to the wrapped reference
 * whatever row and column they name. Sub-arrays and single-row or single-column slices are new
 * SliceReference objects over the same cell, with only the dimensions changed. An implicit scalar
 * request is treated as a 1 by 1 value.
 */
using System;
using System.Diagnostics;

internal sealed class SliceReference : ArrayType
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly Cell2 reference;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int rowCount;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int columnCount;

	internal SliceReference(Cell2 reference, int rows, int columns)
	{
		this.reference = reference;
		this.rowCount = rows;
		this.columnCount = columns;
	}

	public override int GetRowCount()
	{
		SliceReference slice = this;
		return slice.rowCount;
	}

	public override int GetColumnCount()
	{
		SliceReference slice = this;
		return slice.columnCount;
	}

	public override Cell2 GetBounds()
	{
		SliceReference slice = this;
		return slice.reference;
	}

	public override object Value()
	{
		SliceReference slice = this;
		return slice.reference;
	}

	public override Cell2 GetItem(int row, int column)
	{
		SliceReference slice = this;
		return slice.reference;
	}

	public override Cell2 ElementAt(int index)
	{
		SliceReference slice = this;
		return slice.reference;
	}

	public override ArrayType GetSubArray(int firstRow, int rows, int firstColumn, int columns)
	{
		// The first row and column are ignored because every position holds the same cell; only
		// the requested size is kept.
		SliceReference slice = this;
		Cell2 cell = slice.reference;
		int num = rows;
		int num3 = columns;
		return new SliceReference(cell, num, num3);
	}

	internal override Cell2 GetItemAt(int row, int column)
	{
		return this.reference;
	}

	internal override Expression2 GetItemFormat(int row, int column, EvalContext2 context)
	{
		return this.reference.GetValuesArray(context);
	}

	internal override object GetItemValue(int row, int column, EvalContext context)
	{
		return this.reference.GetValueOf(context);
	}

	internal override void WriteItem(int row, int column, System.Text.StringBuilder builder, FormatOptions2 options)
	{
		this.reference.WriteTo(builder, options);
	}

	protected override object ResolveItem(IBufferWriter writer)
	{
		// Writes the row count, fills the range with the column count, and then returns what the
		// writer reads back.
		writer.WriteByte(this.rowCount);
		writer.FillRange(0, this.rowCount, this.columnCount);
		return writer.ReadValue();
	}

	public override Result Evaluate(EvalContext context, CellFlags flags)
	{
		return Result.None;
	}

	public override Cell2 Resolve(EvalContext context)
	{
		SliceReference slice = this;
		return slice.reference.Resolve(context);
	}

	/// <summary>
	/// Implicit scalar requests and 1 by 1 slices get a scalar wrapper. Any other size gets an
	/// EmptyView carrying both dimensions.
	/// </summary>
	public override ICursor Lookup(EvalContext context, CellFlags flags)
	{
		EvalContext evalContext = context;
		if (evalContext.IsImplicit)
		{
			CellFlags cellFlags = flags;
			if (cellFlags == CellFlags.Scalar)
			{
				return new ScalarTensorWrapper(this.reference, ValueKind4.Array);
			}
		}
		if (this.rowCount == 1 && this.columnCount == 1)
		{
			return new ScalarTensorWrapper(this.reference, ValueKind4.Array);
		}
		return new EmptyView(this.reference, ValueKind4.Array, this.rowCount, this.columnCount);
	}

	/// <summary>
	/// Returns true only when both the row and column counts are 1.
	/// </summary>
	public override bool IsSingleRow(EvalContext context)
	{
		SliceReference slice = this;
		bool result = false;
		if (slice.rowCount == 1)
		{
			SliceReference slice2 = this;
			result = (slice2.columnCount == 1);
		}
		return result;
	}

	public override bool IsFirstRow(EvalContext context)
	{
		SliceReference slice = this;
		return slice.rowCount == 1;
	}

	public override bool IsLastColumn(EvalContext context)
	{
		SliceReference slice = this;
		return slice.columnCount == 1;
	}

	public override long Measure(EvalContext context, CellFlags flags)
	{
		EvalContext evalContext = context;
		if (evalContext.IsImplicit)
		{
			CellFlags cellFlags = flags;
			if (cellFlags == CellFlags.Scalar)
			{
				// 4294967297 is 2^32 + 1, a 1 in both the high and low 32-bit halves. Other cases
				// pass both counts to Calculator.Combine.
				return 4294967297L;
			}
		}
		SliceReference slice = this;
		return Calculator.Combine(slice.rowCount, this.columnCount);
	}

	public override Cell2 Fill(int[] size, EvalContext context, bool force)
	{
		// Rows go to size[0] and columns to size[1], so size needs at least two slots.
		size[0] = this.rowCount;
		size[1] = this.columnCount;
		return this.reference;
	}

	public override Cell2 GetNextIndex(int[] size, EvalContext context)
	{
		// size[0] gets the row count. A slice with several rows is cut to one row of the same
		// width; a one-row slice returns itself.
		int[] array = size;
		int num = 0;
		SliceReference slice = this;
		array[num] = slice.rowCount;
		SliceReference slice2 = this;
		if (slice2.rowCount == 1)
		{
			return this;
		}
		return new SliceReference(this.reference, 1, this.columnCount);
	}

	public override Cell2 GetPreviousIndex(int[] size, EvalContext context)
	{
		// Works like GetNextIndex but for columns: size[0] gets the column count, or 1 when the
		// slice is already one column wide, and the result is a single column.
		SliceReference slice = this;
		if (slice.columnCount == 1)
		{
			size[0] = 1;
			return this;
		}
		size[0] = this.columnCount;
		return new SliceReference(this.reference, this.rowCount, 1);
	}

	public override bool Equals(Cell2 other)
	{
		// Equal only when other has element type 0, is a SliceReference, has the same dimensions
		// and wraps an equal cell.
		if (other.GetElementType() != 0)
		{
			return false;
		}
		if (!(other is SliceReference))
		{
			return false;
		}
		SliceReference otherSlice = (SliceReference)other;
		SliceReference slice = this;
		if (slice.rowCount != otherSlice.rowCount)
		{
			return false;
		}
		SliceReference slice2 = this;
		return slice2.columnCount == otherSlice.columnCount && slice2.reference.Equals(otherSlice.reference);
	}

	public override Cell2 Intersect(Cell2 other)
	{
		// Returns the wrapped cell when it equals other, otherwise null; the dimensions play no
		// part.
		SliceReference slice = this;
		Cell2 cell = slice.reference;
		return (!cell.Equals(other)) ? null : this.reference;
	}
}
