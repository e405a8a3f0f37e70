/// <summary>
/// Describes the always-enabled Visibility property. The static constructor builds one shared
/// registry that maps three string keys to the Visible, Hidden and Collapse standard values.
/// GetLookup returns it, and the default value is Visible.
/// </summary>
internal sealed class VisibilityOption : NamedValueReader
{
	private static Registry<ValueBase> s_lookup;
	static VisibilityOption()
	{
		s_lookup = new Registry<ValueBase>();
		s_lookup.Register(StringDecoder.DecodeString(312694815), ValueCatalog.StandardProperties.Visible);
		s_lookup.Register(StringDecoder.DecodeString(312694801), ValueCatalog.StandardProperties.Hidden);
		s_lookup.Register(StringDecoder.DecodeString(312695764), ValueCatalog.StandardProperties.Collapse);
	}
	public override string DisplayName()
	{
		return StringDecoder.DecodeString(312703234);
	}
	public override CssProperty Kind()
	{
		return CssProperty.Visibility;
	}
	public override bool IsEnabled()
	{
		return true;
	}
	public override ValueBase DefaultValue()
	{
		return ValueCatalog.StandardProperties.Visible;
	}
	public override Registry<ValueBase> GetLookup()
	{
		return s_lookup;
	}
}
