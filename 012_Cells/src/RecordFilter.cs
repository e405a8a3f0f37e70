/// <summary>
/// Cursor operations that exclude error cells: Seek and Peek return false only for error values.
/// Find resolves a cell in the context and returns it if valid, else false, ignoring direction and
/// start. Move does nothing, and Current returns null.
/// </summary>
internal sealed class RecordFilter : ICursorOps
{
	public void Move(int from, int to)
	{
	}

	public bool Seek(Cell2 cell, bool forward)
	{
		return cell.GetValueKind() != ValueKind4.Error;
	}

	public bool Peek(Cell2 cell, bool forward)
	{
		return cell.GetValueKind() != ValueKind4.Error;
	}

	public Cell2 Find(Cell2 cell, EvalContext context, bool forward)
	{
		if (cell != null)
		{
			cell = cell.Resolve(context);
			if (cell != null && cell.IsValid())
			{
				return cell;
			}
		}
		return BoolValue.False;
	}

	public Cell2 FindFrom(Cell2 cell, EvalContext context, bool forward, int start)
	{
		return Find(cell, context, forward);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public Cell2 Current()
	{
		return null;
	}
}
