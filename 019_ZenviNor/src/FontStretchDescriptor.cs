/// <summary>
/// Describes the font-stretch style property.
/// </summary>
internal sealed class FontStretchDescriptor : NamedValueReader2
{
	/// <summary>
	/// Filled once by the static constructor with eight keys read from resource strings, each
	/// mapped to a stretch primitive. GetLookupTable returns this one shared instance, not a copy.
	/// </summary>
	private static Registry2<CodedValue> lookupTable;

	static FontStretchDescriptor()
	{
		lookupTable = new Registry2<CodedValue>();
		lookupTable.Add(ResourceStrings2.GetString(-923518852), StyleCatalog.Primitives2.UltraCondensed);
		lookupTable.Add(ResourceStrings2.GetString(-923518890), StyleCatalog.Primitives2.ExtraCondensed);
		lookupTable.Add(ResourceStrings2.GetString(-923518944), StyleCatalog.Primitives2.Condensed);
		lookupTable.Add(ResourceStrings2.GetString(-923518928), StyleCatalog.Primitives2.SemiCondensed);
		lookupTable.Add(ResourceStrings2.GetString(-923518965), StyleCatalog.Primitives2.SemiExpanded);
		lookupTable.Add(ResourceStrings2.GetString(-923518489), StyleCatalog.Primitives2.Expanded);
		lookupTable.Add(ResourceStrings2.GetString(-923518488), StyleCatalog.Primitives2.ExtraExpanded);
		lookupTable.Add(ResourceStrings2.GetString(-923518525), StyleCatalog.Primitives2.UltraExpanded);
	}

	public override string Keyword()
	{
		return ResourceStrings2.GetString(-923513613);
	}

	public override CssProperty GetValueType()
	{
		return CssProperty.FontStretch;
	}

	public override bool IsConstant()
	{
		return true;
	}

	/// <summary>
	/// Normal is the default value and is not one of the eight entries in the lookup table.
	/// </summary>
	public override CodedValue CreateDefault()
	{
		return StyleCatalog.Primitives2.Normal;
	}

	public override Registry2<CodedValue> GetLookupTable()
	{
		return lookupTable;
	}
}
