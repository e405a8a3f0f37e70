/// <summary>
/// Presents one Cell2 as a 1×1 range that is also its own cursor. Shape queries return 1 and
/// position queries return 0. First and last queries return 0, or -1 when the cell is the Empty2
/// sentinel. Construction and Reset set pending unless the cell is Empty2, and MoveNext clears it,
/// so a non-empty cell is yielded exactly once. CreateIterator, CreateSequence and most slicing
/// calls return this same object and so share that state. Transpose, the context Slice and
/// kind-changing slices build a new wrapper that is not sparse.
/// </summary>
internal sealed class ScalarTensorWrapper : CellRange7
{
	private readonly Cell2 cell;

	private readonly ValueKind4 kind;

	private readonly bool sparse;

	/// <summary>
	/// Only stored and read through SetFlag and GetFlag; every new wrapper starts with it false.
	/// </summary>
	private bool flag;

	/// <summary>
	/// True while the cell has not yet been yielded; MoveNext clears it.
	/// </summary>
	private bool pending;

	public ScalarTensorWrapper(Cell2 cell, ValueKind4 kind)
	{
		this.cell = cell;
		this.kind = kind;
		this.sparse = false;
		// Reference comparison with the sentinel. An Empty2 cell leaves pending false, so MoveNext
		// returns false at once.
		if ((object)this.cell != (object)ArgumentSentinels.Empty2)
		{
			this.pending = true;
		}
	}

	public ScalarTensorWrapper(Cell2 cell, ValueKind4 kind, bool sparse)
	{
		this.cell = cell;
		this.kind = kind;
		this.sparse = sparse;
		if ((object)this.cell != (object)ArgumentSentinels.Empty2)
		{
			this.pending = true;
		}
	}

	/// <summary>
	/// Builds a fresh wrapper with the same cell and kind. Sparse and flag fall back to false, and
	/// iteration starts over.
	/// </summary>
	public override ICursor Transpose()
	{
		return new ScalarTensorWrapper(this.cell, this.kind);
	}

	public override ICursor Slice(EvalContext context)
	{
		return new ScalarTensorWrapper(this.cell, this.kind);
	}

	public override ICursor CreateIterator()
	{
		// Returns this rather than a copy, so after a finished iteration Reset must run before the
		// cell can be yielded again.
		return this;
	}

	public override ICursor CreateSequence()
	{
		return this;
	}

	public override bool GetFlag()
	{
		return this.flag;
	}

	public override void SetFlag(bool value)
	{
		this.flag = value;
	}

	public override bool IsSparse()
	{
		return this.sparse;
	}

	public override int RowCount()
	{
		return 1;
	}

	public override int ColumnCount()
	{
		return 1;
	}

	public override int CellCount()
	{
		return 1;
	}

	public override bool IsSingleCell()
	{
		return true;
	}

	public override bool IsRowWise()
	{
		return true;
	}

	public override bool IsColumnWise()
	{
		return true;
	}

	public override ValueKind4 Context()
	{
		return this.kind;
	}

	public override Cell2 GetValue(int row, int column)
	{
		return this.cell;
	}

	public override Cell2 Evaluate(int index)
	{
		return this.cell;
	}

	public override void Reset()
	{
		if ((object)this.cell != (object)ArgumentSentinels.Empty2)
		{
			this.pending = true;
		}
	}

	public override bool Contains(int row, int column)
	{
		return row == 0 && column == 0;
	}

	public override bool IsValidIndex(int index)
	{
		return index == 0;
	}

	public override bool MoveNext()
	{
		// The first call after construction or Reset returns true and later calls return false;
		// Current returns the cell in either case.
		if (this.pending)
		{
			this.pending = false;
			return true;
		}
		return false;
	}

	public override Cell2 Current()
	{
		return this.cell;
	}

	public override int CurrentRow()
	{
		return 0;
	}

	public override int CurrentColumn()
	{
		return 0;
	}

	public override int CurrentIndex()
	{
		return 0;
	}

	public override ICursor Column(int index)
	{
		return this;
	}

	public override ICursor Slice(int start, int end, int step)
	{
		return this;
	}

	public override ICursor SliceWithRange(int start, int end, int step, ValueKind4 targetKind)
	{
		// Start, end and step are ignored. Only a different targetKind produces a new wrapper,
		// which is not sparse and not flagged.
		if (targetKind == this.kind)
		{
			return this;
		}
		return new ScalarTensorWrapper(this.cell, targetKind);
	}

	public override ICursor GetRow(int index)
	{
		return this;
	}

	public override ICursor Squeeze(int start, int end, int step)
	{
		return this;
	}

	public override ICursor ClipRange(int start, int end, int step, ValueKind4 targetKind)
	{
		if (targetKind == this.kind)
		{
			return this;
		}
		return new ScalarTensorWrapper(this.cell, targetKind);
	}

	public override bool IsFiltered()
	{
		return true;
	}

	public override int LastRow()
	{
		// Returns 0 for a real cell and -1 for the Empty2 sentinel; the other First and Last
		// methods follow the same rule.
		if ((object)this.cell != (object)ArgumentSentinels.Empty2)
		{
			return 0;
		}
		return -1;
	}

	public override int LastColumn()
	{
		if ((object)this.cell != (object)ArgumentSentinels.Empty2)
		{
			return 0;
		}
		return -1;
	}

	public override int FirstRow()
	{
		if ((object)this.cell != (object)ArgumentSentinels.Empty2)
		{
			return 0;
		}
		return -1;
	}

	public override int FirstColumn()
	{
		if ((object)this.cell != (object)ArgumentSentinels.Empty2)
		{
			return 0;
		}
		return -1;
	}

	public override int FirstIndex()
	{
		if ((object)this.cell != (object)ArgumentSentinels.Empty2)
		{
			return 0;
		}
		return -1;
	}

	public override int LastIndex()
	{
		if ((object)this.cell != (object)ArgumentSentinels.Empty2)
		{
			return 0;
		}
		return -1;
	}

	public override Cell2 MinValue()
	{
		return this.cell;
	}

	public override Cell2 FirstDefined()
	{
		return this.cell;
	}

	public override bool IsFirstResult(Cell2 other)
	{
		return CellRange7.SameCell(other, this.cell);
	}

	public override Cell2 ConvertFromArray(double[] values, EvalContext context, CopyOptions options)
	{
		return this.ComputeResult(values, this.cell, context, options);
	}

	public override ErrorValue ConvertFromMatrix(double[][] values, EvalContext context, CopyOptions options)
	{
		// Only the first row, values[0], is used, so an empty values array throws
		// IndexOutOfRangeException. The method returns null when ComputeResult gives no fault, and
		// otherwise returns the fault cast to ErrorValue.
		Cell2 result = this.ComputeResult(values[0], this.cell, context, options);
		if (!result.IsFault())
		{
			return null;
		}
		return (ErrorValue)result;
	}

	public override int CompareTo(EvalContext context, bool strict)
	{
		// Evaluates the cell in the given context and returns 0 when the result is a fault, -1
		// otherwise.
		return (this.cell.pvj(context).IsFault() ? 0 : -1);
	}
}
