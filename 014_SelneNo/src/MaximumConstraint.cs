/// <summary>
/// Matches when the context's font defaults report bmbt() no greater than GetItemCount().
/// </summary>
internal sealed class MaximumConstraint : CountedItemBase
{
	public MaximumConstraint(string name, ValueCodeBase value)
		: base(name, value)
	{
	}

	public override bool Matches(MediaQueryContext context)
	{
		return context.GetFontDefaults().bmbt() <= GetItemCount();
	}
}
