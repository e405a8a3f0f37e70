/// <summary>
/// Descriptor for the cue-after property, not inherited and defaulting to None. A static map built
/// once and shared by all instances holds a single keyword, taken from StringTable, mapped to None.
/// </summary>
internal sealed class CueAfterProperty : BlendModeBase
{
	private static NamedDictionary<ValueCodeBase> styleMap;

	static CueAfterProperty()
	{
		styleMap = new NamedDictionary<ValueCodeBase>();
		styleMap.Add(StringTable.GetString(1522926715), CssValues.CssValueSet.None);
	}

	public CueAfterProperty()
	{
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public override string GetName()
	{
		return StringTable.GetString(1522936135);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public override CssProperty2 GetBreakKind()
	{
		return CssProperty2.CueAfter;
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public override bool IsInherited()
	{
		return false;
	}

	public override ValueCodeBase GetDefaultValue()
	{
		return CssValues.CssValueSet.None;
	}

	public override NamedDictionary<ValueCodeBase> GetStyleMap()
	{
		return styleMap;
	}
}
