/// <summary>
/// Maps the clear property's keywords to values. Defaults to none and is not inherited.
/// </summary>
internal sealed class ClearPropertyMapper : NamedValueReader2
{
	/// <summary>
	/// Shared by every instance. The static constructor fills it once, and GetLookupTable returns
	/// this same table to every caller.
	/// </summary>
	private static Registry2<CodedValue> lookup;

	public override string Keyword()
	{
		return ResourceStrings2.GetString(-923441599);
	}
	public override CssProperty GetValueType()
	{
		return CssProperty.Clear;
	}
	public override bool IsConstant()
	{
		return false;
	}
	public override CodedValue CreateDefault()
	{
		return StyleCatalog.Primitives2.None;
	}
	public override Registry2<CodedValue> GetLookupTable()
	{
		return lookup;
	}

	/// <summary>
	/// Registers four keyword entries. The entry for none yields the same value that CreateDefault
	/// returns, so an explicit none and the default resolve alike.
	/// </summary>
	static ClearPropertyMapper()
	{
		lookup = new Registry2<CodedValue>();
		lookup.Add(ResourceStrings2.GetString(-923326288), StyleCatalog.Primitives2.None);
		lookup.Add(ResourceStrings2.GetString(-923353367), StyleCatalog.Primitives2.Left);
		lookup.Add(ResourceStrings2.GetString(-923353346), StyleCatalog.Primitives2.Right);
		lookup.Add(ResourceStrings2.GetString(-923524470), StyleCatalog.Primitives2.Both);
	}
}
