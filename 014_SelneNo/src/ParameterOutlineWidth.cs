/// <summary>
/// Describes how the outline width style property is parsed and computed. Three keyword entries,
/// with names from the string table, map to Thin, Medium and Thick; Medium is the default and null
/// is not allowed. ResolveToken keeps the base result but rejects a code-1 record with a negative
/// float at index 1, unless its GetCode2 is 23. ResolveValue first computes the node's outline
/// style. When that style is None or Hidden by reference, it returns Zero whatever width was given;
/// otherwise the base resolution applies.
/// </summary>
internal sealed class ParameterOutlineWidth : TokenResolver
{
	static ParameterOutlineWidth()
	{
		ParameterOutlineWidth.entries = new NamedDictionary<ValueCodeBase>();
		ParameterOutlineWidth.entries.Set(StringTable.GetString(1522927503), CssValues.CssValueSet.Thin);
		ParameterOutlineWidth.entries.Set(StringTable.GetString(1522928250), CssValues.CssValueSet.Medium);
		ParameterOutlineWidth.entries.Set(StringTable.GetString(1522927515), CssValues.CssValueSet.Thick);
	}

	public ParameterOutlineWidth()
	{
	}

	public override string GetParameterName()
	{
		return StringTable.GetString(1522936803);
	}

	public override CssProperty2 GetPropertyKey()
	{
		return CssProperty2.OutlineWidth;
	}

	public override bool AllowsNull()
	{
		return false;
	}

	public override ValueCodeBase GetDefaultValue()
	{
		return CssValues.CssValueSet.Medium;
	}

	public override NamedDictionary<ValueCodeBase> GetEntries()
	{
		return ParameterOutlineWidth.entries;
	}

	public override ValueCodeBase ResolveToken(INodeTree tree, StyleResolver resolver)
	{
		ValueCodeBase value = base.ResolveToken(tree, resolver);
		if (value.GetCode() == 1)
		{
			TypedRecord record = (TypedRecord)value;
			if (record.GetCode2() != 23 && record.GetFloat(1) < 0f)
			{
				throw ErrorFactory.CreateInvalidValue(value.Serialize());
			}
		}
		return value;
	}

	public override ValueCodeBase ResolveValue(StyleNode node, StyleResolver resolver, string name, StyleScope scope, ValueCodeBase parentValue, int index)
	{
		ValueCodeBase outlineStyle = resolver.ComputeValue(node, name, resolver.GetIndexByKey(CssProperty2.OutlineStyle));
		if ((object)CssValues.CssValueSet.None == (object)outlineStyle || (object)CssValues.CssValueSet.Hidden == (object)outlineStyle)
		{
			return CssValues.CssValueSet.Zero;
		}
		return base.ResolveValue(node, resolver, name, scope, parentValue, index);
	}

	private static NamedDictionary<ValueCodeBase> entries;
}
