/// <summary>
/// Descriptor for the text decoration color property, with its name from StringTable and
/// currentColor as its default; IsEnabled returns false. A null or currentColor value resolves to
/// the same node's computed Color property, while any other value goes to the base resolution.
/// </summary>
internal sealed class TextDecorationColorProperty : CssColorParser
{
	public TextDecorationColorProperty()
	{
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public override string PropertyName()
	{
		return StringTable.GetString(1522945389);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public override CssProperty2 Category()
	{
		return CssProperty2.TextDecorationColor;
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public override bool IsEnabled()
	{
		return false;
	}

	public override ValueCodeBase DefaultValue()
	{
		return CssValues.CssValueSet.CurrentColor;
	}

	public override ValueCodeBase ResolveColorDefault(StyleNode node, StyleResolver resolver, string name, StyleScope scope, ValueCodeBase value, int index)
	{
		if (value == null || (object)CssValues.CssValueSet.CurrentColor == value)
		{
			return resolver.ComputeValue(node, name, resolver.GetIndexByKey(CssProperty2.Color));
		}
		return base.ResolveColorDefault(node, resolver, name, scope, value, index);
	}
}
