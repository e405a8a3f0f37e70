/*
 * Describes a keyword-valued PageBreakBefore style property. A static table maps five keyword
 * strings to catalog values. The static constructor builds it once, and every instance shares it.
 * The property is not constant.
 */
using System.Runtime.CompilerServices;

internal sealed class PageFieldDescriptor : NamedValueReader2
{
	private static Registry2<CodedValue> lookupTable;

	static PageFieldDescriptor()
	{
		lookupTable = new Registry2<CodedValue>();
		lookupTable.droj(ResourceStrings2.GetString(-923524676), StyleCatalog.Primitives2.fjss);
		lookupTable.droj(ResourceStrings2.GetString(-923524335), StyleCatalog.Primitives2.fjzx);
		lookupTable.droj(ResourceStrings2.GetString(-923523868), StyleCatalog.Primitives2.fjzy);
		lookupTable.droj(ResourceStrings2.GetString(-923353367), StyleCatalog.Primitives2.fjsx);
		lookupTable.droj(ResourceStrings2.GetString(-923353346), StyleCatalog.Primitives2.fjtb);
	}

	[SpecialName]
	public override string Keyword()
	{
		return ResourceStrings2.GetString(-923513159);
	}

	[SpecialName]
	public override CssProperty GetValueType()
	{
		return CssProperty.PageBreakBefore;
	}

	[SpecialName]
	public override bool IsConstant()
	{
		return false;
	}

	/// <summary>
	/// The default is the same catalog value as the table's first entry.
	/// </summary>
	public override CodedValue CreateDefault()
	{
		return StyleCatalog.Primitives2.fjss;
	}

	public override Registry2<CodedValue> GetLookupTable()
	{
		return lookupTable;
	}
}
