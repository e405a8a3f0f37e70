/// <summary>
/// Resolver for the MinHeight property, not relative, with atzc as its default, that refuses
/// negative resolved values.
/// </summary>
internal sealed class MinHeightRule : AbstractTypeResolver
{
	public MinHeightRule()
	{
	}

	public override string Label
	{
		get
		{
			return StringTable.GetString(1522936644);
		}
	}

	public override CssProperty2 Dimension
	{
		get
		{
			return CssProperty2.MinHeight;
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
		return CssValues.CssValueSet.atzc;
	}

	public override ValueCodeBase ResolveType(INodeTree a, StyleResolver b)
	{
		ValueCodeBase resolved = base.ResolveType(a, b);
		ColorData data = resolved as ColorData;
		if (data != null)
		{
			// Only IndexedValue2 or NumericValue results are checked; when wwq of abgv is below
			// zero, the error from ErrorFactory.azbg receives the serialized value.
			if ((data is IndexedValue2 || data is NumericValue) && data.wwq(data.abgv()) < 0.0f)
			{
				throw ErrorFactory.azbg(data.Serialize());
			}
		}
		return resolved;
	}

}
