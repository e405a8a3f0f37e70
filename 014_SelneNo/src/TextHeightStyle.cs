/// <summary>
/// Reader for CssProperty.TextHeight that does not allow an empty value and starts from
/// StandardProperties.NAME. It resolves names through one registry of four decoded keys mapped to
/// catalog values, which every instance shares.
/// </summary>
internal sealed class TextHeightStyle : NamedValueReader
{
	private static Registry<ValueBase> _cadObjectTypeDictionary;

	public override string GetName() => StringDecoder.DecodeString(312676721);
	public override CssProperty GetKind() => CssProperty.TextHeight;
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
	/// Fills the registry once, before the type is first used.
	/// </summary>
	static TextHeightStyle()
	{
		_cadObjectTypeDictionary = new Registry<ValueBase>();
		_cadObjectTypeDictionary.Add(StringDecoder.DecodeString(312694298), ValueCatalog.StandardProperties.NAME);
		_cadObjectTypeDictionary.Add(StringDecoder.DecodeString(312699953), ValueCatalog.StandardProperties.SHAPEFILE_TEXT);
		_cadObjectTypeDictionary.Add(StringDecoder.DecodeString(312700865), ValueCatalog.StandardProperties.BIGFONT_FILENAME);
		_cadObjectTypeDictionary.Add(StringDecoder.DecodeString(312700881), ValueCatalog.StandardProperties.FONT_FILE_NAME);
	}
}
