/// <summary>
/// Describes the inherited FontSize property, with initial value aubf and a ten-entry string table
/// shared by all instances. ResolveToken takes the base result and replaces aubt with the initial
/// value. It throws azbg for an IndexedValue2 or NumericValue whose wwq(abgv()) is below zero.
/// ResolveValue takes the base result and, when scope.bmne(index) holds, returns atzz if the
/// value's GetCode2 is 2 or 3. That path casts the value to TypedRecord, so a value of any other
/// type throws InvalidCastException there. Every other value is returned unchanged.
/// </summary>
internal sealed class FontSizeProperty : TokenResolver
{
	private static NamedDictionary<ValueCodeBase> entries;

	static FontSizeProperty()
	{
		entries = new NamedDictionary<ValueCodeBase>();
		entries.Set(StringTable.GetString(1522928531), CssValues.CssValueSet.aubz);
		entries.Set(StringTable.GetString(1522928512), CssValues.CssValueSet.auca);
		entries.Set(StringTable.GetString(1522928246), CssValues.CssValueSet.aucb);
		entries.Set(StringTable.GetString(1522928250), CssValues.CssValueSet.aubf);
		entries.Set(StringTable.GetString(1522928233), CssValues.CssValueSet.aucc);
		entries.Set(StringTable.GetString(1522928221), CssValues.CssValueSet.aucd);
		entries.Set(StringTable.GetString(1522928195), CssValues.CssValueSet.auce);
		entries.Set(StringTable.GetString(1522928176), CssValues.CssValueSet.aucf);
		entries.Set(StringTable.GetString(1522939823), CssValues.CssValueSet.aucg);
		entries.Set(StringTable.GetString(1522939833), CssValues.CssValueSet.auch);
	}

	public FontSizeProperty()
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override string GetPropertyName()
	{
		return StringTable.GetString(1522938718);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override CssProperty2 GetPropertyId()
	{
		return CssProperty2.FontSize;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsInherited()
	{
		return true;
	}

	public override ValueCodeBase GetInitialValue()
	{
		return CssValues.CssValueSet.aubf;
	}

	public override NamedDictionary<ValueCodeBase> GetEntries()
	{
		return entries;
	}

	public override ValueCodeBase ResolveValue(StyleNode node, StyleResolver resolver, string name, StyleScope scope, ValueCodeBase inherited, int index)
	{
		ValueCodeBase value = base.ResolveValue(node, resolver, name, scope, inherited, index);
		if (scope.bmne(index))
		{
			TypedRecord record = (TypedRecord)(object)value;
			if (record.GetCode2() == 2 || record.GetCode2() == 3)
			{
				return CssValues.CssValueSet.atzz;
			}
		}
		return value;
	}

	public override ValueCodeBase ResolveToken(INodeTree node, StyleResolver resolver)
	{
		ValueCodeBase value = base.ResolveToken(node, resolver);
		if (value == CssValues.CssValueSet.aubt)
		{
			return GetInitialValue();
		}
		ColorData data = value as ColorData;
		if (data != null)
		{
			if (data is IndexedValue2 || data is NumericValue)
			{
				if (data.wwq(data.abgv()) < 0f)
				{
					throw ErrorFactory.azbg(data.qsc());
				}
			}
		}
		return value;
	}
}
