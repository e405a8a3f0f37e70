/// <summary>
/// Describes the background colour property to the colour parser: key BackgroundColor, not
/// transparent, default avaw. During resolution a null or aubt value becomes avaw before base
/// handling, while avax returns the node's computed Color value instead.
/// </summary>
internal sealed class ColorBackgroundOption : CssColorParser
{
	public override string DisplayName()
	{
		return "background color";
	}

	public override CssProperty2 DefaultColorKey()
	{
		return CssProperty2.BackgroundColor;
	}

	public override bool IsTransparent()
	{
		return false;
	}

	public override ValueCodeBase DefaultValue()
	{
		return CssValues.CssValueSet.avaw;
	}

	public override ValueCodeBase ResolveColorDefault(StyleNode node, StyleResolver resolver, string name, StyleScope scope, ValueCodeBase value, int index)
	{
		if (value == null || CssValues.CssValueSet.aubt == value)
		{
			value = CssValues.CssValueSet.avaw;
		}
		else if (CssValues.CssValueSet.avax == value)
		{
			return resolver.ComputeValue(node, name, resolver.GetIndexByKey(CssProperty2.Color));
		}
		return base.ResolveColorDefault(node, resolver, name, scope, value, index);
	}
}
