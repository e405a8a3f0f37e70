/// <summary>
/// Describes the CSS table-layout property: a keyword from resource strings, IsConstant reported as
/// false, and a lookup table built once in the static constructor that maps two resource-string
/// names to coded values. The default is the first of those two values.
/// </summary>
internal sealed class TableLayoutDescriptor : NamedValueReader2
{
	private static Registry2<CodedValue> lookupTable;

	static TableLayoutDescriptor()
	{
		lookupTable = new Registry2<CodedValue>();
		lookupTable.droj(ResourceStrings2.GetString(-923524676), StyleCatalog.Primitives2.fjss);
		lookupTable.droj(ResourceStrings2.GetString(-923362927), StyleCatalog.Primitives2.fjsr);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override string Keyword()
	{
		return ResourceStrings2.GetString(-923512989);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override CssProperty GetValueType()
	{
		return CssProperty.TableLayout;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsConstant()
	{
		return false;
	}

	public override CodedValue CreateDefault()
	{
		return StyleCatalog.Primitives2.fjss;
	}

	public override Registry2<CodedValue> GetLookupTable()
	{
		return lookupTable;
	}
}
