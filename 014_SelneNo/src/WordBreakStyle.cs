/// <summary>
/// Describes an inherited style property of kind WordBreak with default Normal. Its static
/// constructor maps three StringTable keywords to Normal, BreakAll and KeepAll in one shared map
/// that GetStyleMap returns.
/// </summary>
internal sealed class WordBreakStyle : PropertyBase
{
	
	public override string GetName()
	{
		return StringTable.GetString(1522945277);
	}

	
	public override CssProperty2 GetBreakKind()
	{
		return CssProperty2.WordBreak;
	}

	
	public override bool IsInherited()
	{
		return true;
	}

	
	public override ValueCodeBase GetDefaultValue()
	{
		return CssValues.CssValueSet.Normal;
	}

	
	public override NamedDictionary<ValueCodeBase> GetStyleMap()
	{
		return WordBreakStyle.valueMap;
	}

	
	static WordBreakStyle()
	{
		WordBreakStyle.valueMap.Add(StringTable.GetString(1522927038), CssValues.CssValueSet.Normal);
		WordBreakStyle.valueMap.Add(StringTable.GetString(1522936950), CssValues.CssValueSet.BreakAll);
		WordBreakStyle.valueMap.Add(StringTable.GetString(1522937222), CssValues.CssValueSet.KeepAll);
	}

	
	/// <summary>
	/// Initialized before the static constructor body, which then fills it.
	/// </summary>
	private static NamedDictionary<ValueCodeBase> valueMap = new NamedDictionary<ValueCodeBase>();
}
