/*
 * Describes one style property whose value type is ColumnWidth and which is not constant. Its
 * default and the single entry in its shared name-to-value lookup are the same value.
 */
using System.Runtime.CompilerServices;

internal sealed class ColumnLayout2 : SymbolReferenceReader
{
	private static Registry2<CodedValue> lookup;

	static ColumnLayout2()
	{
		lookup = new Registry2<CodedValue>();
		// The registry is filled once, when the type is first used.
		lookup.droj(ResourceStrings2.GetString(-923524676), StyleCatalog.Primitives2.fjss);
	}

	[SpecialName]
	public override string Keyword()
	{
		return ResourceStrings2.GetString(-923512526);
	}

	[SpecialName]
	public override CssProperty GetValueType()
	{
		return CssProperty.ColumnWidth;
	}

	[SpecialName]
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
		// Every call returns the same shared static instance, so any change to it affects all
		// users.
		return lookup;
	}
}
