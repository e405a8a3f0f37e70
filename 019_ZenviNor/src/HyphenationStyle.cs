/// <summary>
/// Reads a constant value for the CSS hyphens property. A static registry, filled once in the
/// static constructor, maps three resource-string keywords to the none, manual and auto hyphenation
/// values, and GetLookupTable returns it. CreateDefault returns the manual value, and Keyword
/// returns another resource string.
/// </summary>
internal sealed class HyphenationStyle : NamedValueReader2
{
	private static Registry2<CodedValue> valueTable;

	static HyphenationStyle()
	{
		valueTable = new Registry2<CodedValue>();
		valueTable.Register(ResourceStrings2.GetString(-923326288), StyleCatalog.Primitives2.HyphensNone);
		valueTable.Register(ResourceStrings2.GetString(-923517881), StyleCatalog.Primitives2.HyphensManual);
		valueTable.Register(ResourceStrings2.GetString(-923524676), StyleCatalog.Primitives2.HyphensAuto);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override string Keyword()
	{
		return ResourceStrings2.GetString(-923512046);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override CssProperty GetValueType()
	{
		return CssProperty.Hyphens;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsConstant()
	{
		return true;
	}

	public override CodedValue CreateDefault()
	{
		return StyleCatalog.Primitives2.HyphensManual;
	}

	public override Registry2<CodedValue> GetLookupTable()
	{
		return valueTable;
	}
}
