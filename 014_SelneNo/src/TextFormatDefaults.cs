/// <summary>
/// Named value reader called "xmp" that maps four xmp-prefixed property names to standard property
/// values through one static Registry, filled once in the static constructor and shared by every
/// instance; empty values are not allowed, and the creator-tool property serves as the root.
/// </summary>
internal sealed class TextFormatDefaults : NamedValueReader
{
	private static Registry<ValueBase> _mapping;

	static TextFormatDefaults()
	{
		_mapping = new Registry<ValueBase>();
		_mapping.Add("xmp:CreatorTool", ValueCatalog.StandardProperties.CreatorTool);
		_mapping.Add("xmp:CreateDate", ValueCatalog.StandardProperties.CreateDate);
		_mapping.Add("xmp:ModifyDate", ValueCatalog.StandardProperties.ModifyDate);
		_mapping.Add("xmp:MetadataDate", ValueCatalog.StandardProperties.MetadataDate);
	}

	public override string GetName()
	{
		return "xmp";
	}

	public override CssProperty GetKind()
	{
		return CssProperty.LineStackingStrategy;
	}

	public override bool IsEmptyAllowed()
	{
		return false;
	}

	public override ValueBase CreateRoot()
	{
		return ValueCatalog.StandardProperties.CreatorTool;
	}

	public override Registry<ValueBase> GetLookup()
	{
		return _mapping;
	}
}
