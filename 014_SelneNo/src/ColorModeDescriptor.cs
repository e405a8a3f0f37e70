/// <summary>
/// Supplies a NamedValueReader whose kind is CssProperty.BreakBefore and whose name comes from
/// StringDecoder. A static constructor runs once for the type and fills one
/// Registry&lt;ValueBase&gt; by passing thirteen decoded keys to ceqf, each paired with a
/// ValueCatalog.StandardProperties value. GetLookup returns that same registry, so all instances
/// share one table, and a new key means another ceqf call there. IsEmptyAllowed reports false, and
/// CreateRoot returns bvjg, the value paired with the first key registered.
/// </summary>
internal sealed class ColorModeDescriptor
	: NamedValueReader
{
	static ColorModeDescriptor()
	{
		lookup = new Registry<ValueBase>();
		lookup.ceqf(StringDecoder.DecodeString(312694298), ValueCatalog.StandardProperties.bvjg);
		lookup.ceqf(StringDecoder.DecodeString(312695509), ValueCatalog.StandardProperties.bvqm);
		lookup.ceqf(StringDecoder.DecodeString(312695488), ValueCatalog.StandardProperties.bvql);
		lookup.ceqf(StringDecoder.DecodeString(312695529), ValueCatalog.StandardProperties.bvuw);
		lookup.ceqf(StringDecoder.DecodeString(312694368), ValueCatalog.StandardProperties.bvjl);
		lookup.ceqf(StringDecoder.DecodeString(312694391), ValueCatalog.StandardProperties.bvjp);
		lookup.ceqf(StringDecoder.DecodeString(312703024), ValueCatalog.StandardProperties.bvux);
		lookup.ceqf(StringDecoder.DecodeString(312703940), ValueCatalog.StandardProperties.bvuy);
		lookup.ceqf(StringDecoder.DecodeString(312695548), ValueCatalog.StandardProperties.bvuz);
		lookup.ceqf(StringDecoder.DecodeString(312703960), ValueCatalog.StandardProperties.bvva);
		lookup.ceqf(StringDecoder.DecodeString(312695537), ValueCatalog.StandardProperties.bvvb);
		lookup.ceqf(StringDecoder.DecodeString(312695454), ValueCatalog.StandardProperties.bvvc);
		lookup.ceqf(StringDecoder.DecodeString(312703981), ValueCatalog.StandardProperties.bvvd);
	}
	private static Registry<ValueBase> lookup;

	#region Overrides of NamedValueReader

	public override string GetName()
	{
		return StringDecoder.DecodeString(312675218);
	}

	public override CssProperty GetKind()
	{
		return CssProperty.BreakBefore;
	}

	public override bool IsEmptyAllowed()
	{
		return false;
	}

	public override ValueBase CreateRoot()
	{
		return ValueCatalog.StandardProperties.bvjg;
	}

	public override Registry<ValueBase> GetLookup()
	{
		return lookup;
	}

	#endregion
}
