/*
 * Resolves the column rule color and width from CSS property rules through the base resolver;
 * instances come only from Create, because the constructor is private.
 */
using System.Drawing;

internal sealed class ColumnRuleStyle : StyleResolverBase
{
	private ColumnRuleStyle(CssPropertyRules rules) : base(rules)
	{
	}

	internal static ColumnRuleStyle Create(CssPropertyRules rules)
	{
		return new ColumnRuleStyle(rules);
	}

	public Color GetRuleColor()
	{
		return GetColor(CssProperty2.ColumnRuleColor);
	}

	public LengthValue GetRuleWidth()
	{
		return LengthValue.FromValue(GetPropertyValue(CssProperty2.ColumnRuleWidth));
	}
}
