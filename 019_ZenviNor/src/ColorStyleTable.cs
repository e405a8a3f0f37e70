/// <summary>
/// Describes one keyword-valued style property of type BorderLeftStyle. Its keyword and ten
/// accepted names come from resource strings, and each name maps to a CodedValue in a shared lookup
/// table that the static constructor fills once, before any instance uses it. The default value is
/// fjst, and ResolveExpression redirects the fjui value to that same default before falling back to
/// base resolution.
/// </summary>
internal sealed class ColorStyleTable : NamedValueReader2
{
	private static Registry2<CodedValue> lookupTable;

	public override string Keyword()
	{
		return ResourceStrings2.GetString(-923514244);
	}

	public override CssProperty GetValueType()
	{
		return CssProperty.BorderLeftStyle;
	}

	public override bool IsConstant()
	{
		return false;
	}

	public override CodedValue CreateDefault()
	{
		return StyleCatalog.Primitives2.fjst;
	}

	public override Registry2<CodedValue> GetLookupTable()
	{
		return lookupTable;
	}

	static ColorStyleTable()
	{
		// The table is static, so every instance shares it and GetLookupTable returns the same
		// object each time.
		lookupTable = new Registry2<CodedValue>();
		lookupTable.droj(ResourceStrings2.GetString(-923326288), StyleCatalog.Primitives2.fjst);
		lookupTable.droj(ResourceStrings2.GetString(-923305368), StyleCatalog.Primitives2.fjwn);
		lookupTable.droj(ResourceStrings2.GetString(-923524212), StyleCatalog.Primitives2.fjwo);
		lookupTable.droj(ResourceStrings2.GetString(-923524167), StyleCatalog.Primitives2.fjwp);
		lookupTable.droj(ResourceStrings2.GetString(-923434615), StyleCatalog.Primitives2.fjwq);
		lookupTable.droj(ResourceStrings2.GetString(-923357536), StyleCatalog.Primitives2.fjwr);
		lookupTable.droj(ResourceStrings2.GetString(-923524193), StyleCatalog.Primitives2.fjws);
		lookupTable.droj(ResourceStrings2.GetString(-923524231), StyleCatalog.Primitives2.fjwt);
		lookupTable.droj(ResourceStrings2.GetString(-923524254), StyleCatalog.Primitives2.fjwu);
		lookupTable.droj(ResourceStrings2.GetString(-923524234), StyleCatalog.Primitives2.fjwv);
	}

	public override CodedValue ResolveExpression(IResourceStore store, StyleResolver resolver, string text, ObjectFlagTable flagTable, CodedValue value, int index)
	{
		// Matches by reference rather than Equals, so only the exact fjui instance is replaced
		// with the default.
		if (object.ReferenceEquals(value, StyleCatalog.Primitives2.fjui))
		{
			return StyleCatalog.Primitives2.fjst;
		}
		return base.ResolveExpression(store, resolver, text, flagTable, value, index);
	}
}
