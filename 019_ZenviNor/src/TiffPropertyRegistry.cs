/// <summary>
/// Reads the border-bottom-style property through a lookup table that the static constructor fills
/// once for all instances. The table maps ten keyword strings to the None, Hidden, Dotted, Dashed,
/// Solid, Double, Groove, Ridge, Inset and Outset primitives. The default value is None, and the
/// property reports itself as not constant. ResolveExpression turns the Initial primitive into None
/// and hands every other value to the base resolver. The cast to object makes that test a reference
/// comparison, so only the exact Initial instance matches.
/// </summary>
internal sealed class TiffPropertyRegistry : NamedValueReader2
{
	private static Registry2<CodedValue> borderBottomStyle;

	public override string Keyword() => ResourceStrings2.GetString(-923514266);

	public override CssProperty GetValueType() => CssProperty.BorderBottomStyle;

	public override bool IsConstant() => false;

	public override CodedValue CreateDefault()
	{
		return StyleCatalog.Primitives2.None;
	}

	public override Registry2<CodedValue> GetLookupTable()
	{
		return borderBottomStyle;
	}

	static TiffPropertyRegistry()
	{
		borderBottomStyle = new Registry2<CodedValue>();
		borderBottomStyle.Add(ResourceStrings2.GetString(-923326288), StyleCatalog.Primitives2.None);
		borderBottomStyle.Add(ResourceStrings2.GetString(-923305368), StyleCatalog.Primitives2.Hidden);
		borderBottomStyle.Add(ResourceStrings2.GetString(-923524212), StyleCatalog.Primitives2.Dotted);
		borderBottomStyle.Add(ResourceStrings2.GetString(-923524167), StyleCatalog.Primitives2.Dashed);
		borderBottomStyle.Add(ResourceStrings2.GetString(-923434615), StyleCatalog.Primitives2.Solid);
		borderBottomStyle.Add(ResourceStrings2.GetString(-923357536), StyleCatalog.Primitives2.Double);
		borderBottomStyle.Add(ResourceStrings2.GetString(-923524193), StyleCatalog.Primitives2.Groove);
		borderBottomStyle.Add(ResourceStrings2.GetString(-923524231), StyleCatalog.Primitives2.Ridge);
		borderBottomStyle.Add(ResourceStrings2.GetString(-923524254), StyleCatalog.Primitives2.Inset);
		borderBottomStyle.Add(ResourceStrings2.GetString(-923524234), StyleCatalog.Primitives2.Outset);
	}

	public override CodedValue ResolveExpression(IResourceStore context, StyleResolver engine, string value, ObjectFlagTable cvs, CodedValue initialValue, int length)
	{
		if ((object)initialValue == StyleCatalog.Primitives2.Initial)
		{
			return StyleCatalog.Primitives2.None;
		}
		return base.ResolveExpression(context, engine, value, cvs, initialValue, length);
	}
}
