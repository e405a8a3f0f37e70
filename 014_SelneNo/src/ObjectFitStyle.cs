/// <summary>
/// Describes a non-inherited style property of kind ObjectFit with default Fill. Its name and
/// keywords come from StringTable, and the static constructor maps five keywords to Fill, Contain,
/// Cover, None and ScaleDown in one shared map.
/// </summary>
internal sealed class ObjectFitStyle : PropertyBase
{
	
	public override string GetName()
	{
		return StringTable.GetString(1522947031);
	}

	
	public override CssProperty2 GetBreakKind()
	{
		return CssProperty2.ObjectFit;
	}

	
	public override bool IsInherited()
	{
		return false;
	}

	
	public override ValueCodeBase GetDefaultValue()
	{
		return CssValues.CssValueSet.Fill;
	}

	
	public override NamedDictionary<ValueCodeBase> GetStyleMap()
	{
		return ObjectFitStyle.valueMap;
	}

	
	static ObjectFitStyle()
	{
		ObjectFitStyle.valueMap.Add(StringTable.GetString(1522926272), CssValues.CssValueSet.Fill);
		ObjectFitStyle.valueMap.Add(StringTable.GetString(1522939141), CssValues.CssValueSet.Contain);
		ObjectFitStyle.valueMap.Add(StringTable.GetString(1522939147), CssValues.CssValueSet.Cover);
		ObjectFitStyle.valueMap.Add(StringTable.GetString(1522926715), CssValues.CssValueSet.None);
		ObjectFitStyle.valueMap.Add(StringTable.GetString(1522939391), CssValues.CssValueSet.ScaleDown);
	}

	
	/// <summary>
	/// Static field initializers run before the static constructor body, so this map exists when
	/// the Add calls run.
	/// </summary>
	private static NamedDictionary<ValueCodeBase> valueMap = new NamedDictionary<ValueCodeBase>();
}
