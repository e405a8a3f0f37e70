/// <summary>
/// Matches a media query context when bmbv() on its font defaults equals the item count; a count of
/// zero instead matches any value above zero.
/// </summary>
internal sealed class ChildCountFilter : CountedItemBase
{
	public ChildCountFilter(string name, ValueCodeBase value) : base(name, value)
	{
	}

	public ChildCountFilter(string name) : base(name, CssValues.CssValueSet.atzc)
	{
	}

	public override bool Matches(MediaQueryContext context)
	{
		if (GetItemCount() == 0)
		{
			return context.GetFontDefaults().bmbv() > GetItemCount();
		}
		return context.GetFontDefaults().bmbv() == GetItemCount();
	}
}
