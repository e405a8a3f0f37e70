/// <summary>
/// Resolves the marquee style value by keyword lookup in one static registry. The registry is
/// filled once when the type loads, with three names mapped to Scroll, Slide and Alternate. Every
/// instance shares it, and CreateDefault returns Scroll.
/// </summary>
internal sealed class MarqueeStyleProvider : NamedValueReader2
{
	private static Registry2<CodedValue> lookupTable;
	static MarqueeStyleProvider()
	{
		lookupTable = new Registry2<CodedValue>();
		lookupTable.Register(ResourceStrings2.GetString(-923524492), StyleCatalog.Primitives2.Scroll);
		lookupTable.Register(ResourceStrings2.GetString(-923517163), StyleCatalog.Primitives2.Slide);
		lookupTable.Register(ResourceStrings2.GetString(-923524415), StyleCatalog.Primitives2.Alternate);
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override string Keyword()
	{
		return ResourceStrings2.GetString(-923511800);
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override CssProperty GetValueType()
	{
		return CssProperty.MarqueeStyle;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsConstant()
	{
		return false;
	}
	public override CodedValue CreateDefault()
	{
		return StyleCatalog.Primitives2.Scroll;
	}
	public override Registry2<CodedValue> GetLookupTable()
	{
		return lookupTable;
	}
}
