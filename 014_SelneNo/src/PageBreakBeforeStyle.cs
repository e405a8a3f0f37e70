/// <summary>
/// Reader for CssProperty.PageBreakBefore that does not allow an empty value and starts from
/// StandardProperties.NAME. It resolves names through one registry of five decoded keys mapped to
/// catalog values, which every instance shares.
/// </summary>
internal sealed class PageBreakBeforeStyle : NamedValueReader
{
	private static Registry<ValueBase> _cadObjectTypeDictionary;

	public override string GetName() => StringDecoder.DecodeString(312702670);
	public override CssProperty GetKind() => CssProperty.PageBreakBefore;
	public override bool IsEmptyAllowed() => false;
	public override ValueBase CreateRoot()
	{
		return ValueCatalog.StandardProperties.NAME;
	}
	public override Registry<ValueBase> GetLookup()
	{
		return _cadObjectTypeDictionary;
	}
	/// <summary>
	/// Runs once before first use of the type, so the registry is filled before GetLookup can
	/// return it.
	/// </summary>
	static PageBreakBeforeStyle()
	{
		_cadObjectTypeDictionary = new Registry<ValueBase>();
		_cadObjectTypeDictionary.Add(StringDecoder.DecodeString(312694298), ValueCatalog.StandardProperties.NAME);
		_cadObjectTypeDictionary.Add(StringDecoder.DecodeString(312695488), ValueCatalog.StandardProperties.XREF_PATH);
		_cadObjectTypeDictionary.Add(StringDecoder.DecodeString(312695509), ValueCatalog.StandardProperties.XREF_PATH_DUP);
		_cadObjectTypeDictionary.Add(StringDecoder.DecodeString(312694368), ValueCatalog.StandardProperties.LAYER);
		_cadObjectTypeDictionary.Add(StringDecoder.DecodeString(312694391), ValueCatalog.StandardProperties.LTYPE);
	}
}
