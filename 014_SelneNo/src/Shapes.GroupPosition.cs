/// <summary>
/// Descriptor for the target position property, not inherited and defaulting to Above. A static
/// map, built once, links four StringTable keywords to Above, Behind, Front and Back and is shared
/// by every instance.
/// </summary>
internal sealed class TargetPositionProperty : PropertyBase
{
	private static NamedDictionary<ValueCodeBase> styleMap;

	static TargetPositionProperty()
	{
		styleMap = new NamedDictionary<ValueCodeBase>();
		styleMap.Add(StringTable.GetString(1522926095), CssValues.CssValueSet.Above);
		styleMap.Add(StringTable.GetString(1522938317), CssValues.CssValueSet.Behind);
		styleMap.Add(StringTable.GetString(1522938288), CssValues.CssValueSet.Front);
		styleMap.Add(StringTable.GetString(1522938276), CssValues.CssValueSet.Back);
	}

	public TargetPositionProperty()
	{
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public override string GetName()
	{
		return StringTable.GetString(1522946724);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public override CssProperty2 GetBreakKind()
	{
		return CssProperty2.TargetPosition;
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public override bool IsInherited()
	{
		return false;
	}

	public override ValueCodeBase GetDefaultValue()
	{
		return CssValues.CssValueSet.Above;
	}

	public override NamedDictionary<ValueCodeBase> GetStyleMap()
	{
		return styleMap;
	}
}
