/// <summary>
/// CursorBase2 with no fixed length (GetLength is -1) and empty positioning, reset and removal;
/// GetNodeAt reads the value at index, passing 7, then returns a new CellEditor, GetNode defers to
/// FindOrInsert with key -1, and key lookup returns null.
/// </summary>
internal sealed class RecordFactory : CursorBase2
{
	public override int GetLength()
	{
		return -1;
	}

	public override void SetPosition(int position)
	{
	}

	public override void Reset()
	{
	}

	public override CellEditor GetNodeAt(int index)
	{
		CellValue2 value = new CellValue2();
		value = this.context.Reader.ReadValue(index, value, 7);
		return new CellEditor(this.context, index);
	}

	public override CellEditor GetNodeForKey(int key)
	{
		return null;
	}

	public override CellEditor GetNode(int index, bool create, bool update)
	{
		return this.FindOrInsert(index, -1, create, update);
	}

	public override void Remove(CellEditor editor)
	{
	}
}
