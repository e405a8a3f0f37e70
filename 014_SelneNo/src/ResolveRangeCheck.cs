/// <summary>
/// Resolves a token whose table holds one named entry mapped to CssValueSet.Default, which is also
/// the default value. It reports Height as its dimension and is not optional. After the base
/// resolution, numeric and indexed values below zero are rejected.
/// </summary>
internal sealed class ResolveRangeCheck : TokenResolver
{
	private static NamedDictionary<ValueCodeBase> entries;

	static ResolveRangeCheck()
	{
		entries = new NamedDictionary<ValueCodeBase>();
		entries.Set(StringTable.GetString(1522926965), CssValues.CssValueSet.Default);
	}

	public ResolveRangeCheck()
	{
	}

	public override string Name()
	{
		return StringTable.GetString(1522935915);
	}

	public override CssProperty2 Dimension()
	{
		return CssProperty2.Height;
	}

	public override bool IsOptional()
	{
		return false;
	}

	public override ValueCodeBase DefaultValue()
	{
		return CssValues.CssValueSet.Default;
	}

	public override NamedDictionary<ValueCodeBase> GetEntries()
	{
		return ResolveRangeCheck.entries;
	}

	public override ValueCodeBase ResolveToken(INodeTree node, StyleResolver resolver)
	{
		ValueCodeBase value = base.ResolveToken(node, resolver);
		ColorData data = value as ColorData;
		if (data != null)
		{
			if (data is IndexedValue2 || data is NumericValue)
			{
				// The value is measured in its own unit, so -5 in any unit fails, and the error
				// carries the serialized text of the value.
				if (data.GetValue(data.GetUnit()) < 0f)
				{
					throw ErrorFactory.NegativeValue(data.Serialize());
				}
			}
		}
		return value;
	}
}
