/// <summary>
/// Describes one property: its display name comes from the string table, its scale mode is Fit, it
/// is off by default and its default value is Initial. The static constructor fills a single
/// keyword registry, shared by every instance, that maps four table strings to Initial, None, Start
/// and End.
/// </summary>
internal sealed class FormatRegistry2 : PropertyBase
{
	private static NamedDictionary<ValueCodeBase> values;

	[System.Runtime.CompilerServices.SpecialName]
	public override string GetDisplayName()
	{
		return StringTable.GetString(1522946535);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override CssProperty2 GetScaleMode()
	{
		return CssProperty2.Fit;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsEnabledByDefault()
	{
		return false;
	}

	public override ValueCodeBase GetDefaultValue()
	{
		return CssValues.CssValueSet.Initial;
	}

	public override NamedDictionary<ValueCodeBase> GetRegistry()
	{
		return values;
	}

	static FormatRegistry2()
	{
		values = new NamedDictionary<ValueCodeBase>();
		values.Set(StringTable.GetString(1522926272), CssValues.CssValueSet.Initial);
		values.Set(StringTable.GetString(1522927486), CssValues.CssValueSet.None);
		values.Set(StringTable.GetString(1522926261), CssValues.CssValueSet.Start);
		values.Set(StringTable.GetString(1522926270), CssValues.CssValueSet.End);
	}

	public FormatRegistry2()
	{
	}
}
