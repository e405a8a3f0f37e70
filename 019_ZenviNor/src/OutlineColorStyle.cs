/// <summary>
/// Describes the outline-color property: its keyword, its value type, a constant flag of true and a
/// default of Invert. The static constructor builds the lookup table once, with a single keyword
/// mapped to that same Invert value. GetLookupTable2 returns this shared table.
/// </summary>
internal sealed class OutlineColorStyle : NameResolver
{
	private static Registry2<CodedValue> lookupTable;

	static OutlineColorStyle()
	{
		lookupTable = new Registry2<CodedValue>();
		lookupTable.Add(ResourceStrings2.GetString(-923516882), StyleCatalog.Primitives2.Invert);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override string Keyword()
	{
		return ResourceStrings2.GetString(-923513529);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override CssProperty GetValueType()
	{
		return CssProperty.OutlineColor;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsConstant()
	{
		return true;
	}

	public override CodedValue CreateDefault()
	{
		return StyleCatalog.Primitives2.Invert;
	}

	protected override Registry2<CodedValue> GetLookupTable2()
	{
		return lookupTable;
	}
}
