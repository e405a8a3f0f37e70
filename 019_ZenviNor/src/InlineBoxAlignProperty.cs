/// <summary>
/// Describes a non-constant InlineBoxAlign style property whose keyword and two accepted names come
/// from resource strings. Each name is registered via droj against a StyleCatalog.Primitives2
/// value, and fjwa is the default.
/// </summary>
internal sealed class InlineBoxAlignProperty : SymbolReferenceReader
{
	private readonly static Registry2<CodedValue> lookup;

	[System.Runtime.CompilerServices.SpecialName]
	public override string Keyword()
	{
		return ResourceStrings2.GetString(-923511595);
	}

	/// <summary>
	/// This runs once per type, so every CreateLookup call returns this same shared registry
	/// instance.
	/// </summary>
	static InlineBoxAlignProperty()
	{
		Registry2<CodedValue> val = new Registry2<CodedValue>();
		val.droj(ResourceStrings2.GetString(-923354851), StyleCatalog.Primitives2.fjui);
		val.droj(ResourceStrings2.GetString(-923517806), StyleCatalog.Primitives2.fjwa);
		lookup = val;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override CssProperty GetValueType()
	{
		return CssProperty.InlineBoxAlign;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsConstant()
	{
		return false;
	}

	public override CodedValue CreateDefault()
	{
		return StyleCatalog.Primitives2.fjwa;
	}

	public override Registry2<CodedValue> CreateLookup()
	{
		return lookup;
	}
}
