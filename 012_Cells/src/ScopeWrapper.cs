/// <summary>
/// An IBlockBuffer that keeps one Cell2 and fixed row and column counts but stores nothing. Writes
/// and mutators do nothing, and size queries return zero or false. Every lookup returns the same
/// cell, and Insert yields an EmptyView over that cell with the stored dimensions.
/// </summary>
internal sealed class ScopeWrapper : IBlockBuffer
{
	private readonly Cell2 cell;

	private readonly int rowCount;

	private readonly int columnCount;

	public ScopeWrapper(Cell2 cell, int rowCount, int columnCount)
	{
		this.cell = cell;
		this.rowCount = rowCount;
		this.columnCount = columnCount;
	}

	/// <summary>
	/// Ignores the cursor and keeps using this same instance.
	/// </summary>
	public IBlockBuffer Append(ICursor cursor)
	{
		return this;
	}

	public void Clear()
	{
	}

	public bool IsFull()
	{
		return false;
	}

	public bool Write(int row, int column)
	{
		return false;
	}

	public bool Skip(int count)
	{
		return false;
	}

	public Cell2 GetHead()
	{
		return cell;
	}

	public int GetCapacity()
	{
		return 0;
	}

	public int GetUsed()
	{
		return 0;
	}

	public int GetFree()
	{
		return 0;
	}

	public ICursor Insert(EvalContext context, ValueKind4 kind)
	{
		return new EmptyView(cell, kind, rowCount, columnCount);
	}

	/// <summary>
	/// Ignores the index and returns a one-row wrapper with the same column count.
	/// </summary>
	public IBlockBuffer Slice(int index)
	{
		return new ScopeWrapper(cell, 1, columnCount);
	}

	public IBlockBuffer Reserve(int count)
	{
		// Ignores the count and returns a one-column wrapper with the same row count.
		return new ScopeWrapper(cell, rowCount, 1);
	}

	public void Put(EvalContext context)
	{
	}

	public void Resize(int rows, int columns)
	{
	}

	public void SetCapacity(int capacity)
	{
	}

	public void Compact()
	{
	}

	public void Push(Cell2 item)
	{
	}

	public Cell2 GetRange(int row, int column)
	{
		return cell;
	}

	public Cell2 GetAt(int index)
	{
		return cell;
	}

	public void Splice(int start, int count)
	{
	}

	public void SetHead(int index)
	{
	}

	public void WriteAt(int row, int column, Cell2 item)
	{
	}

	public void WriteItem(int index, Cell2 item)
	{
	}
}
