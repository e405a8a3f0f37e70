/// <summary>
/// Describes the inherited FontVariantEastAsian property, whose initial value is auaf.
/// GetKeywordMap returns a ten-entry table of strings to values, built once by the static
/// constructor and shared by every instance. auaf is also the table's first entry. Nothing else is
/// overridden, so resolving behaviour comes from PropertyBase.
/// </summary>
internal sealed class FontVariantEastAsianProperty : PropertyBase
{
	private static NamedDictionary<ValueCodeBase> keywordMap;

	static FontVariantEastAsianProperty()
	{
		keywordMap = new NamedDictionary<ValueCodeBase>();
		keywordMap.Set(StringTable.GetString(1522927038), CssValues.CssValueSet.auaf);
		keywordMap.Set(StringTable.GetString(1522941091), CssValues.CssValueSet.auhs);
		keywordMap.Set(StringTable.GetString(1522941079), CssValues.CssValueSet.auht);
		keywordMap.Set(StringTable.GetString(1522941083), CssValues.CssValueSet.auhu);
		keywordMap.Set(StringTable.GetString(1522941071), CssValues.CssValueSet.auhv);
		keywordMap.Set(StringTable.GetString(1522941811), CssValues.CssValueSet.auhw);
		keywordMap.Set(StringTable.GetString(1522941794), CssValues.CssValueSet.auhx);
		keywordMap.Set(StringTable.GetString(1522941788), CssValues.CssValueSet.auhy);
		keywordMap.Set(StringTable.GetString(1522941775), CssValues.CssValueSet.auhz);
		keywordMap.Set(StringTable.GetString(1522926520), CssValues.CssValueSet.auia);
	}

	public FontVariantEastAsianProperty()
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override string GetPropertyName()
	{
		return StringTable.GetString(1522946447);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override CssProperty2 GetPropertyId()
	{
		return CssProperty2.FontVariantEastAsian;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsInherited()
	{
		return true;
	}

	public override ValueCodeBase GetInitialValue()
	{
		return CssValues.CssValueSet.auaf;
	}

	public override NamedDictionary<ValueCodeBase> GetKeywordMap()
	{
		return keywordMap;
	}
}
