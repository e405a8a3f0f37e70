/*
 * Keeps one cached CellEditor for a row and reuses it while requests name the same column,
 * otherwise replacing it. GetNode, GetNodeAt and Remove all update that single slot; the stored
 * length is separate from it.
 */
using System.Runtime.CompilerServices;

internal sealed class CacheIndex : CursorBase2
{
	internal CacheIndex(Row row) : base(row)
	{
		// Stays -1 until SetPosition supplies a value.
		this.length = -1;
	}

	public override int GetLength()
	{
		return this.length;
	}

	public override void SetPosition(int value)
	{
		this.length = value;
	}

	public override void Reset()
	{
		this.current = null;
	}

	public override CellEditor GetNodeAt(int index)
	{
		CellValue2 value = new CellValue2();
		value = this.context.Data.rxk(index, value, 7);
		// The cached editor is reused only when the fetched cell belongs to its column; it is
		// repointed to this cell and row instead of a new one being allocated.
		if (this.current != null && this.current.GetColumn() == value.aktq)
		{
			this.current.Cell = value;
			this.current.RowIndex = index;
		}
		else
		{
			this.current = new CellEditor(this.context, index);
		}
		return this.current;
	}

	public override CellEditor GetNodeForKey(int key)
	{
		if (this.current != null && this.current.GetColumn() == key)
		{
			return this.current;
		}
		return null;
	}

	public override CellEditor GetNode(int key, bool create, bool update)
	{
		if (this.current != null && this.current.GetColumn() == key)
		{
			if (!this.InsertEntry(this.current, key, create, update))
			{
				this.current = null;
				return null;
			}
			return this.current;
		}
		CellEditor node = this.FindOrInsert(key, -1, create, update);
		this.current = node;
		return this.current;
	}

	public override void Remove(CellEditor node)
	{
		if (object.ReferenceEquals(this.current, node))
		{
			this.current = null;
		}
	}

	private CellEditor current;

	private int length;
}
