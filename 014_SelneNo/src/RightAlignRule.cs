/// <summary>
/// Token resolver for the Right property, not relative, whose default auad is also the only value
/// in its entries dictionary, set once in the static constructor under the entry
/// DominantBaselineConverter reads for Auto.
/// </summary>
internal sealed class RightAlignRule : TokenResolver
{
	private static NamedDictionary<ValueCodeBase> entries;

	static RightAlignRule()
	{
		entries = new NamedDictionary<ValueCodeBase>();
		entries.Set(StringTable.GetString(1522926965), CssValues.CssValueSet.auad);
	}

	public RightAlignRule()
	{
	}

	public override string Label
	{
		get
		{
			return StringTable.GetString(1522928272);
		}
	}

	public override CssProperty2 Dimension
	{
		get
		{
			return CssProperty2.Right;
		}
	}

	public override bool IsRelative
	{
		get
		{
			return false;
		}
	}

	public override ValueCodeBase DefaultValue()
	{
		return CssValues.CssValueSet.auad;
	}

	public override NamedDictionary<ValueCodeBase> GetEntries()
	{
		return entries;
	}

}
