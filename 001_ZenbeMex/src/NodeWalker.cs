/// <summary>
/// Base for walkers: Attach stores a context and a cursor placed at a start index, and Walk then
/// passes each successive cursor index to ProcessNode while the cursor's current value equals head,
/// stopping at the end.
/// </summary>
internal abstract class NodeWalker
{
	private BindingContext context;
	private SequenceCursor cursor;

	protected abstract void ProcessNode(BindingContext context, int index);

	protected NodeWalker()
	{
	}

	internal void Attach(BindingContext context, NodeRange5 range, int index)
	{
		this.context = context;
		cursor = range.GetCursor(index);
	}

	internal int GetIndex()
	{
		return cursor.GetCurrent();
	}

	/// <summary>
	/// Processes the entity and its dependent entities.
	/// </summary>
	internal void Walk(int head)
	{
		while (cursor.GetCurrent() == head)
		{
			ProcessNode(context, cursor.GetIndex());
			if (cursor.IsAtEnd())
				break;
			cursor.Advance();
		}
	}
}
