/// <summary>
/// Maps keyword spellings of font-variant-ligatures to shared coded values, and gives the
/// NamedValueReader2 base the property's keyword, CssProperty id and default. The keyword table is
/// a static field filled once by the static constructor and returned by GetLookupTable, so every
/// instance hands out the same table.
/// </summary>
internal sealed class FontVariantLigaturesFeature : NamedValueReader2
{
	private static readonly Registry2<CodedValue> lookupTable;

	static FontVariantLigaturesFeature()
	{
		lookupTable = new Registry2<CodedValue>();
		// Ten keywords are registered; the first maps to the same DefaultValue that CreateDefault
		// returns, so that keyword and the default resolve alike.
		lookupTable.Add(ResourceStrings2.GetString(-923434261), StyleCatalog.Primitives2.DefaultValue);
		lookupTable.Add(ResourceStrings2.GetString(-923326288), StyleCatalog.Primitives2.AlternateValue);
		lookupTable.Add(ResourceStrings2.GetString(-923518393), StyleCatalog.Primitives2.LigatureValue1);
		lookupTable.Add(ResourceStrings2.GetString(-923518384), StyleCatalog.Primitives2.LigatureValue2);
		lookupTable.Add(ResourceStrings2.GetString(-923518410), StyleCatalog.Primitives2.LigatureValue3);
		lookupTable.Add(ResourceStrings2.GetString(-923518456), StyleCatalog.Primitives2.LigatureValue4);
		lookupTable.Add(ResourceStrings2.GetString(-923517961), StyleCatalog.Primitives2.LigatureValue5);
		lookupTable.Add(ResourceStrings2.GetString(-923518004), StyleCatalog.Primitives2.LigatureValue6);
		lookupTable.Add(ResourceStrings2.GetString(-923518034), StyleCatalog.Primitives2.LigatureValue7);
		lookupTable.Add(ResourceStrings2.GetString(-923518019), StyleCatalog.Primitives2.LigatureValue8);
	}

	public override string Keyword()
	{
		return ResourceStrings2.GetString(-923511968);
	}

	public override CssProperty GetValueType()
	{
		return CssProperty.FontVariantLigatures;
	}

	public override bool IsConstant()
	{
		return true;
	}

	public override CodedValue CreateDefault()
	{
		return StyleCatalog.Primitives2.DefaultValue;
	}

	public override Registry2<CodedValue> GetLookupTable()
	{
		return lookupTable;
	}
}
