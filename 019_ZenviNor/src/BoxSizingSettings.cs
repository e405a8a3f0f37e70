/// <summary>
/// Maps two resource-string keywords to the BorderBox and ContentBox values for box sizing, with
/// ContentBox as the default. The table is built once in the static constructor, and the same
/// instance is returned to every caller of GetLookupTable.
/// </summary>
internal sealed class BoxSizingSettings : NamedValueReader2
{
	private static Registry2<CodedValue> lookup;

	static BoxSizingSettings()
	{
		lookup = new Registry2<CodedValue>();
		lookup.Add(ResourceStrings2.GetString(-923524314),
			StyleCatalog.Primitives2.BorderBox);

		lookup.Add(ResourceStrings2.GetString(-923524349),
			StyleCatalog.Primitives2.ContentBox);
	}

	public override string Keyword
	{
		get { return ResourceStrings2.GetString(-923512776); }
	}

	public override CssProperty GetValueType { get { return CssProperty.BoxSizing; } }

	public override bool IsConstant { get { return false; } }

	public override CodedValue CreateDefault()
	{
		return StyleCatalog.Primitives2.ContentBox;
	}

	public override Registry2<CodedValue> GetLookupTable()
	{
		return lookup;
	}
}
