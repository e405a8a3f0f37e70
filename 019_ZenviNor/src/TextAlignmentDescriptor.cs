/// <summary>
/// Describes a non-constant style property that reports CssProperty.Left and defaults to
/// StyleCatalog.Primitives2.fjss. Its lookup table is built once in the static constructor, maps
/// one keyword to that default, and is shared by every instance.
/// </summary>
internal sealed class TextAlignmentDescriptor : SymbolReferenceReader
{
	private static Registry2<CodedValue> lookup;

	static TextAlignmentDescriptor()
	{
		lookup = new Registry2<CodedValue>();
		lookup.droj(ResourceStrings2.GetString(-923524676), StyleCatalog.Primitives2.fjss);
	}

	public override string Keyword()
	{
		return ResourceStrings2.GetString(-923353367);
	}

	public override CssProperty GetValueType()
	{
		return CssProperty.Left;
	}

	public override bool IsConstant()
	{
		return false;
	}

	public override CodedValue CreateDefault()
	{
		return StyleCatalog.Primitives2.fjss;
	}

	public override Registry2<CodedValue> CreateLookup()
	{
		return lookup;
	}
}
