/// <summary>
/// Reads the four margin properties from the rules held by StyleResolverBase and wraps each in
/// FontFamilyValue.Create. Instances come only from the static Create factory, since the
/// constructor is private.
/// </summary>
internal sealed class MarginReader : StyleResolverBase
{
	private MarginReader(CssPropertyRules rules)
		: base(rules)
	{
	}

	internal static MarginReader Create(CssPropertyRules rules)
	{
		return new MarginReader(rules);
	}

	public FontFamilyValue TopMargin()
	{
		return FontFamilyValue.Create(GetPropertyValue(CssProperty2.MarginTop));
	}

	public FontFamilyValue RightMargin()
	{
		return FontFamilyValue.Create(GetPropertyValue(CssProperty2.MarginRight));
	}

	public FontFamilyValue BottomMargin()
	{
		return FontFamilyValue.Create(GetPropertyValue(CssProperty2.MarginBottom));
	}

	public FontFamilyValue LeftMargin()
	{
		return FontFamilyValue.Create(GetPropertyValue(CssProperty2.MarginLeft));
	}
}
