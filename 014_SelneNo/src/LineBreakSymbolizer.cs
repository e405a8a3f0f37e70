/// <summary>
/// Describes a reader named "text" for the LineBreak property. A static registry, filled once by
/// the static constructor, maps four attribute names to catalog values, and the width value is also
/// returned as the root. Empty values are allowed.
/// </summary>
internal sealed class LineBreakSymbolizer : NamedValueReader
{
	private static Registry<ValueBase> lookup = new Registry<ValueBase>();

	static LineBreakSymbolizer()
	{
		lookup.ceqf("width", ValueCatalog.StandardProperties.bvjg);
		lookup.ceqf("height", ValueCatalog.StandardProperties.bvoy);
		lookup.ceqf("textAnchor", ValueCatalog.StandardProperties.bvji);
		lookup.ceqf("dominant-baseline", ValueCatalog.StandardProperties.bvoz);
	}

	public override string GetName()
	{
		return "text";
	}

	public override CssProperty GetKind()
	{
		return CssProperty.LineBreak;
	}

	public override bool IsEmptyAllowed()
	{
		return true;
	}

	public override ValueBase CreateRoot()
	{
		return ValueCatalog.StandardProperties.bvjg;
	}

	public override Registry<ValueBase> GetLookup()
	{
		return lookup;
	}
}
