/// <summary>
/// Reader for the ListStylePosition property. It allows an empty value and defaults to Outside. It
/// supplies a static registry, filled once by the static constructor, that maps two names to the
/// Inside and Outside values.
/// </summary>
internal sealed class BulletStyle : NamedValueReader
{
	private static Registry<ValueBase> lookup;

	static BulletStyle()
	{
		lookup = new Registry<ValueBase>();
		lookup.Add(StringDecoder.DecodeString(312697998), ValueCatalog.StandardProperties.Inside);
		lookup.Add(StringDecoder.DecodeString(312697987), ValueCatalog.StandardProperties.Outside);
	}

	public override string GetName()
	{
		return StringDecoder.DecodeString(312702080);
	}

	public override CssProperty GetKind()
	{
		return CssProperty.ListStylePosition;
	}

	public override bool IsEmptyAllowed()
	{
		return true;
	}

	public override ValueBase CreateRoot()
	{
		return ValueCatalog.StandardProperties.Outside;
	}

	public override Registry<ValueBase> GetLookup()
	{
		return lookup;
	}
}
