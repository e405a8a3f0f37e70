/// <summary>
/// Describes a font feature property resolved through FallbackResolverBase. Its tag comes from
/// StringTable, it is always enabled, and it links to FontLanguageOverride. Its default is the CSS
/// normal value, and its registry is one shared static dictionary that maps a single name to that
/// same normal value.
/// </summary>
internal sealed class FontFeatureSettings : FallbackResolverBase
{
	private static NamedDictionary<ValueCodeBase> values;

	static FontFeatureSettings()
	{
		FontFeatureSettings.values = new NamedDictionary<ValueCodeBase>();
		FontFeatureSettings.values.Set(StringTable.GetString(1522927038), CssValues.CssValueSet.Normal);
	}

	public FontFeatureSettings()
	{
	}

	public override string FeatureTag()
	{
		return StringTable.GetString(1522946537);
	}

	public override CssProperty2 LanguageOverride()
	{
		return CssProperty2.FontLanguageOverride;
	}

	public override bool IsEnabled()
	{
		return true;
	}

	public override ValueCodeBase DefaultValue()
	{
		return CssValues.CssValueSet.Normal;
	}

	public override NamedDictionary<ValueCodeBase> FeatureRegistry()
	{
		return FontFeatureSettings.values;
	}
}
