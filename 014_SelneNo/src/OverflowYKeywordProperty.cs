/// <summary>
/// Describes the non-inherited overflow-y property, whose default is visible. The static
/// constructor builds the keyword table once, mapping four string-table names to the shared
/// Visible, Hidden, Scroll and Auto values. Keywords returns that one shared dictionary to every
/// caller, so changing it affects every use.
/// </summary>
internal sealed class OverflowYKeywordProperty : PropertyBase
{
	private static NamedDictionary<ValueCodeBase> keywords;

	static OverflowYKeywordProperty()
	{
		keywords = new NamedDictionary<ValueCodeBase>();
		keywords.Set(StringTable.GetString(1522926728), CssValues.CssValueSet.Visible);
		keywords.Set(StringTable.GetString(1522927486), CssValues.CssValueSet.Hidden);
		keywords.Set(StringTable.GetString(1522926635), CssValues.CssValueSet.Scroll);
		keywords.Set(StringTable.GetString(1522926965), CssValues.CssValueSet.Auto);
	}

	public OverflowYKeywordProperty()
	{
	}

	public override string GetName()
	{
		return StringTable.GetString(1522946973);
	}

	public override CssProperty2 GetBreakKind()
	{
		return CssProperty2.OverflowY;
	}

	public override bool IsInherited()
	{
		return false;
	}

	public override ValueCodeBase GetDefaultValue()
	{
		return CssValues.CssValueSet.Visible;
	}

	public override NamedDictionary<ValueCodeBase> Keywords()
	{
		return keywords;
	}
}
