/// <summary>
/// Binds a list-style-type property to a fixed table of list marker strings. The static constructor
/// fills lookupTable once, mapping markers such as "A", "a.", "1)" and "(i)" to values in
/// StyleCatalog.Primitives2, and GetLookupTable returns that shared table. The property is marked
/// constant, reports CssProperty.ListStyleType, and defaults to fjyt, the same value that "A" maps
/// to.
/// </summary>
internal sealed class ListStyleBinding : NamedValueReader2
{
	private static Registry2<CodedValue> lookupTable;

	static ListStyleBinding()
	{
		lookupTable = new Registry2<CodedValue>();
		lookupTable.droj("A", StyleCatalog.Primitives2.fjyt);
		lookupTable.droj("A.", StyleCatalog.Primitives2.fjyu);
		lookupTable.droj("1", StyleCatalog.Primitives2.fjyv);
		lookupTable.droj("I", StyleCatalog.Primitives2.fjyw);
		lookupTable.droj("i", StyleCatalog.Primitives2.fjyx);
		lookupTable.droj("a", StyleCatalog.Primitives2.fjyy);
		lookupTable.droj("a.", StyleCatalog.Primitives2.fjyz);
		lookupTable.droj("A)", StyleCatalog.Primitives2.fjza);
		lookupTable.droj("a)", StyleCatalog.Primitives2.fjzb);
		lookupTable.droj("1)", StyleCatalog.Primitives2.fjzc);
		lookupTable.droj("(1)", StyleCatalog.Primitives2.fjzd);
		lookupTable.droj("(a)", StyleCatalog.Primitives2.fjze);
		lookupTable.droj("(A)", StyleCatalog.Primitives2.fjzf);
		lookupTable.droj("(i)", StyleCatalog.Primitives2.fjzg);
		lookupTable.droj("1.", StyleCatalog.Primitives2.fjst);
	}

	public override string Keyword()
	{
		return "yXxjFea9kUyvsepJ72";
	}

	public override CssProperty GetValueType()
	{
		return CssProperty.ListStyleType;
	}

	public override bool IsConstant()
	{
		return true;
	}

	public override CodedValue CreateDefault()
	{
		return StyleCatalog.Primitives2.fjyt;
	}

	public override Registry2<CodedValue> GetLookupTable()
	{
		return lookupTable;
	}
}
