/// <summary>
/// Defines a non-constant style property whose default is Baseline and whose lookup maps three
/// keyword strings to the Baseline, Sub and Super values. The static constructor builds the
/// registry once, and every instance shares it.
/// </summary>
internal sealed class BaselineShiftProperty : SymbolReferenceReader
{
	private static Registry2<CodedValue> lookup;

	[System.Runtime.CompilerServices.SpecialName]
	public override string Keyword()
	{
		return ResourceStrings2.GetString(-923508879);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override CssProperty GetValueType()
	{
		return CssProperty.BaselineShift;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsConstant()
	{
		return false;
	}

	public override CodedValue CreateDefault()
	{
		return StyleCatalog.Primitives2.Baseline;
	}

	public override Registry2<CodedValue> CreateLookup()
	{
		// Returns the shared static registry rather than a new one, so anything added to it is
		// seen by every instance.
		return lookup;
	}

	static BaselineShiftProperty()
	{
		lookup = new Registry2<CodedValue>();
		lookup.Add(ResourceStrings2.GetString(-923524693), StyleCatalog.Primitives2.Baseline);
		lookup.Add(ResourceStrings2.GetString(-923431702), StyleCatalog.Primitives2.Sub);
		lookup.Add(ResourceStrings2.GetString(-923524141), StyleCatalog.Primitives2.Super);
	}
}
