/// <summary>
/// Describes a color property: its name comes from StringTable, its category is Color, IsEnabled
/// always reports true, and its default is the set's DefaultColor.
/// </summary>
internal sealed class ColorPropertyInfo : CssColorParser
{
	public ColorPropertyInfo()
	{
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public override string PropertyName()
	{
		return StringTable.GetString(1522937477);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public override CssProperty2 Category()
	{
		return CssProperty2.Color;
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public override bool IsEnabled()
	{
		return true;
	}

	public override ValueCodeBase DefaultValue()
	{
		return CssValues.CssValueSet.DefaultColor;
	}
}
