/// <summary>
/// Resolves the right border width. Three keyword strings map to thin, medium and thick through a
/// static table, and the default is medium. ResolveExpression checks the computed right border
/// style before it falls back to the base reader.
/// </summary>
internal sealed class BorderRightStyleConverter : SymbolReferenceReader
{
	private static Registry2<CodedValue> lookup;

	public override string Keyword()
	{
		return ResourceStrings2.GetString(-923514323);
	}
	public override CssProperty GetValueType()
	{
		return CssProperty.BorderRightWidth;
	}
	public override bool IsConstant()
	{
		return false;
	}
	public override CodedValue CreateDefault()
	{
		return StyleCatalog.Primitives2.Medium;
	}
	public override Registry2<CodedValue> CreateLookup()
	{
		return lookup;
	}
	public override CodedValue ResolveExpression(IResourceStore store, StyleResolver resolver, string text, ObjectFlagTable flags, CodedValue value, int index)
	{
		// Reads the computed border-right-style of the same element, so that style must be
		// resolvable first. None or hidden forces a width of zero, whatever value was given.
		CodedValue style = resolver.GetComputedValue(store, text, resolver.GetPropertyIndex(CssProperty.BorderRightStyle));
		if (style == StyleCatalog.Primitives2.None || style == StyleCatalog.Primitives2.Hidden)
			return StyleCatalog.Primitives2.Zero;
		// An explicit initial becomes medium, the same as CreateDefault, and never reaches the
		// base reader.
		if (value == StyleCatalog.Primitives2.Initial)
			return StyleCatalog.Primitives2.Medium;
		return base.ResolveExpression(store, resolver, text, flags, value, index);
	}
	static BorderRightStyleConverter()
	{
		lookup = new Registry2<CodedValue>();
		lookup.Add(ResourceStrings2.GetString(-923524271), StyleCatalog.Primitives2.Thin);
		lookup.Add(ResourceStrings2.GetString(-923525056), StyleCatalog.Primitives2.Medium);
		lookup.Add(ResourceStrings2.GetString(-923524275), StyleCatalog.Primitives2.Thick);
	}
}
