/// <summary>
/// Describes an inherited style property: a static map, filled once in the static constructor,
/// links four names to value codes, and the default is the same code as the first map entry. The
/// property's name and kind are fixed values, and every instance returns the same map object.
/// </summary>
internal sealed class RubyPositionOption : PropertyBase
{
	private static NamedDictionary<ValueCodeBase> styleMap;

	static RubyPositionOption()
	{
		RubyPositionOption.styleMap = new NamedDictionary<ValueCodeBase>();
		RubyPositionOption.styleMap.czgu(StringTable.GetString(1522939772), CssValues.CssValueSet.aule);
		RubyPositionOption.styleMap.czgu(StringTable.GetString(1522939016), CssValues.CssValueSet.aulf);
		RubyPositionOption.styleMap.czgu(StringTable.GetString(1522939613), CssValues.CssValueSet.aulg);
		RubyPositionOption.styleMap.czgu(StringTable.GetString(1522925787), CssValues.CssValueSet.aufc);
	}

	public RubyPositionOption()
	{
	}

	public override string GetName()
	{
		return StringTable.GetString(1522946567);
	}

	public override CssProperty2 GetBreakKind()
	{
		return CssProperty2.RubyPosition;
	}

	public override bool IsInherited()
	{
		return true;
	}

	public override ValueCodeBase GetDefaultValue()
	{
		return CssValues.CssValueSet.aule;
	}

	public override NamedDictionary<ValueCodeBase> GetStyleMap()
	{
		return RubyPositionOption.styleMap;
	}
}
