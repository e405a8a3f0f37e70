/// <summary>
/// Locates and creates cell entries in a row's sorted data, with subclasses supplying the length,
/// position and node access. Each lookup calls Data.Search, where a negative result n means a miss
/// with insertion index -n - 1; for example, -4 means insert at 3, and the cursor moves there
/// through SetPosition. On a miss, InsertEntry returns false and FindOrInsert returns null when the
/// first flag is set. Otherwise they optionally invalidate the sheet, raise its maximum column
/// (stored as short), store the cell at the insertion index and position on it. FindOrInsert
/// searches up to num2 when positive, else up to GetLength.
/// </summary>
internal abstract class CursorBase2
{
	internal CursorBase2(Row rowVar)
	{
		this.context = rowVar;
	}

	public int FindIndex(int num)
	{
		int num2 = this.context.Data.Search(num, this.GetLength());
		if (num2 < 0)
		{
			this.SetPosition(-num2 - 1);
		}
		return num2;
	}

	public bool InsertEntry(CellEditor editor, int num, bool flag, bool flag2)
	{
		int num2 = this.context.Data.Search(num, editor.RowIndex);
		if (num2 < 0)
		{
			num2 = -num2 - 1;
			if (flag)
			{
				this.SetPosition(num2);
				return false;
			}
			if (flag2)
			{
				this.context.Sheet.Invalidate();
			}
			if (num > this.context.Sheet.GetMaxColumn())
			{
				this.context.Sheet.SetMaxColumn((short)num);
			}
			CellValue2 cellValue = editor.Cell;
			cellValue.SetColumn(num);
			num2 = this.context.Data.Store(num2, cellValue);
			this.SetPosition(num2);
			editor.Cell = this.context.Data.Store(num2, cellValue, 7);
			editor.RowIndex = num2;
		}
		else
		{
			editor.RowIndex = num2;
			this.SetPosition(num2);
			editor.Cell = this.context.Data.Store(num2, editor.Cell, 7);
		}
		return true;
	}

	public CellEditor FindOrInsert(int num, int num2, bool flag, bool flag2)
	{
		num2 = this.context.Data.Search(num, (num2 > 0) ? num2 : this.GetLength());
		if (num2 < 0)
		{
			num2 = -num2 - 1;
			if (flag)
			{
				this.SetPosition(num2);
				return null;
			}
			if (flag2)
			{
				this.context.Sheet.Invalidate();
			}
			if (num > this.context.Sheet.GetMaxColumn())
			{
				this.context.Sheet.SetMaxColumn((short)num);
			}
			CellValue2 cellValue = new CellValue2(num);
			num2 = this.context.Data.Store(num2, cellValue);
			this.SetPosition(num2);
			return new CellEditor(this.context, num2);
		}
		this.SetPosition(num2);
		return new CellEditor(this.context, num2);
	}

	public abstract void Reset();

	public abstract CellEditor GetNodeAt(int num);

	public abstract CellEditor GetNodeForKey(int num);

	public abstract CellEditor GetNode(int num, bool flag, bool flag2);

	public abstract int GetLength();

	public abstract void SetPosition(int num);

	public abstract void Remove(CellEditor editor);

	[Tracked]
	protected readonly Row context;
}
