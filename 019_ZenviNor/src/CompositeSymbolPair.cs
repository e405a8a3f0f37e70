/// <summary>
/// Joins two command nodes so they act as one: their locations concatenate, their flags add and
/// targets go to both.
/// </summary>
internal sealed class CompositeSymbolPair : CommandNodeBase
{
	public CompositeSymbolPair(CommandNodeBase first, CommandNodeBase second)
	{
		this.first = first;
		this.second = second;
	}

	public override int GetVersion()
	{
		return 0;
	}

	public override string GetLocation()
	{
		return this.first.GetLocation() + this.second.GetLocation();
	}

	public override int GetFlags()
	{
		return this.first.GetFlags() + this.second.GetFlags();
	}

	public override bool Verify(IDrawingDocument document, string key)
	{
		// Short-circuits, so the second node is not verified when the first fails.
		return this.first.Verify(document, key) && this.second.Verify(document, key);
	}

	public override bool IsReadOnly()
	{
		// Read-only state comes from the second node alone.
		return this.second.IsReadOnly();
	}

	public override void AssignTarget(ComponentBase target)
	{
		this.first.AssignTarget(target);
		this.second.AssignTarget(target);
	}

	private CommandNodeBase first;

	private CommandNodeBase second;
}
