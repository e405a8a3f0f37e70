/// <summary>
/// Describes the always-enabled TextJustify property. The static constructor builds one shared
/// registry that maps four string keys to the Auto, None, InterWord and InterCharacter standard
/// values. GetLookup returns that shared registry, and the default value is Auto.
/// </summary>
internal sealed class TextJustifyOption : NamedValueReader
{
	private static Registry<ValueBase> s_lookup;
	static TextJustifyOption()
	{
		s_lookup = new Registry<ValueBase>();
		s_lookup.Register(StringDecoder.DecodeString(312694298), ValueCatalog.StandardProperties.Auto);
		s_lookup.Register(StringDecoder.DecodeString(312695084), ValueCatalog.StandardProperties.None);
		s_lookup.Register(StringDecoder.DecodeString(312700896), ValueCatalog.StandardProperties.InterWord);
		s_lookup.Register(StringDecoder.DecodeString(312700839), ValueCatalog.StandardProperties.InterCharacter);
	}
	public override string DisplayName()
	{
		return StringDecoder.DecodeString(312676639);
	}
	public override CssProperty Kind()
	{
		return CssProperty.TextJustify;
	}
	public override bool IsEnabled()
	{
		return true;
	}
	public override ValueBase DefaultValue()
	{
		return ValueCatalog.StandardProperties.Auto;
	}
	public override Registry<ValueBase> GetLookup()
	{
		return s_lookup;
	}
}
