/// <summary>
/// Describes the ruby-overhang CSS property as a constant, keyword-valued property. Its static
/// table, built once for the type, registers four resource-string keywords through droj, each
/// paired with a StyleCatalog.Primitives2 value. The default is fjst, the same value the fourth
/// keyword maps to, and every instance returns that one shared table.
/// </summary>
internal sealed class RubyOverhangFormat : NamedValueReader2
{
	private static Registry2<CodedValue> lookupTable;

	static RubyOverhangFormat()
	{
		lookupTable = new Registry2<CodedValue>();
		lookupTable.droj(ResourceStrings2.GetString(-923524676), StyleCatalog.Primitives2.fjss);
		lookupTable.droj(ResourceStrings2.GetString(-923331340), StyleCatalog.Primitives2.fkdj);
		lookupTable.droj(ResourceStrings2.GetString(-923331336), StyleCatalog.Primitives2.fkdk);
		lookupTable.droj(ResourceStrings2.GetString(-923326288), StyleCatalog.Primitives2.fjst);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override string Keyword()
	{
		return ResourceStrings2.GetString(-923511510);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override CssProperty GetValueType()
	{
		return CssProperty.RubyOverhang;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsConstant()
	{
		return true;
	}

	public override CodedValue CreateDefault()
	{
		return StyleCatalog.Primitives2.fjst;
	}

	public override Registry2<CodedValue> GetLookupTable()
	{
		return lookupTable;
	}
}
