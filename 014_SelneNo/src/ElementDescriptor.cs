/// <summary>
/// Supplies a NamedValueReader with its data for the FontVariantLigatures property: a static lookup
/// of ten names mapped to StandardProperties values, empty values allowed, and the first entry's
/// value returned as the root.
/// </summary>
internal sealed class ElementDescriptor : NamedValueReader
{
	/// <summary>
	/// Shared by every instance and filled once by the static constructor, so GetLookup always
	/// hands out this same registry.
	/// </summary>
	private static Registry<ValueBase> lookup;

	static ElementDescriptor()
	{
		lookup = new Registry<ValueBase>();
		lookup.ceqf(StringDecoder.DecodeString(312695121), ValueCatalog.StandardProperties.bvji);
		lookup.ceqf(StringDecoder.DecodeString(312695084), ValueCatalog.StandardProperties.bvjh);
		lookup.ceqf(StringDecoder.DecodeString(312697833), ValueCatalog.StandardProperties.bvre);
		lookup.ceqf(StringDecoder.DecodeString(312697840), ValueCatalog.StandardProperties.bvrf);
		lookup.ceqf(StringDecoder.DecodeString(312697750), ValueCatalog.StandardProperties.bvrg);
		lookup.ceqf(StringDecoder.DecodeString(312697784), ValueCatalog.StandardProperties.bvrh);
		lookup.ceqf(StringDecoder.DecodeString(312697689), ValueCatalog.StandardProperties.bvri);
		lookup.ceqf(StringDecoder.DecodeString(312697724), ValueCatalog.StandardProperties.bvrj);
		lookup.ceqf(StringDecoder.DecodeString(312697630), ValueCatalog.StandardProperties.bvrk);
		lookup.ceqf(StringDecoder.DecodeString(312697647), ValueCatalog.StandardProperties.bvrl);
	}

	public override string GetName()
	{
		return StringDecoder.DecodeString(312675618);
	}

	public override CssProperty GetKind()
	{
		return CssProperty.FontVariantLigatures;
	}

	public override bool IsEmptyAllowed()
	{
		return true;
	}

	/// <summary>
	/// Returns the same value that the first entry in the lookup maps to.
	/// </summary>
	public override ValueBase CreateRoot()
	{
		return ValueCatalog.StandardProperties.bvji;
	}

	public override Registry<ValueBase> GetLookup()
	{
		return lookup;
	}
}
