/// <summary>
/// Keeps a list definition with an integer limit that starts at 1 for a single-level list type and
/// int.MaxValue otherwise; SetLimit can change it later.
/// </summary>
internal sealed class SourceLimitTracker
{
	private readonly ListDefinition2 source;

	private int limit;

	internal SourceLimitTracker(ListDefinition2 source)
	{
		this.source = source;
		SetLimit(source.anod() == ListType.SingleLevel ? 1 : int.MaxValue);
	}

	internal ListDefinition2 GetSource()
	{
		return source;
	}

	internal int GetLimit()
	{
		return limit;
	}

	internal void SetLimit(int value)
	{
		limit = value;
	}
}
