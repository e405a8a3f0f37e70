/// <summary>
/// Style resolver, built only through Create, that exposes GridRowspan as an int and GridRowsizing
/// from its rules.
/// </summary>
internal sealed class GridRow : StyleResolverBase
{
	private GridRow(CssPropertyRules rules)
		: base(rules)
	{
	}

	internal static GridRow Create(CssPropertyRules rules)
	{
		return new GridRow(rules);
	}

	public int GetRowSpan()
	{
		return (int)GetFont(CssProperty2.GridRowspan).GetValue();
	}

	public CssLength GetRowSizing()
	{
		return GetFont(CssProperty2.GridRowsizing);
	}
}
