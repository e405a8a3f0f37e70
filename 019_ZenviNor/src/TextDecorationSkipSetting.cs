/// <summary>
/// The text decoration skip setting.
/// </summary>
internal sealed class TextDecorationSkipSetting : NamedValueReader2
{
	private static Registry2<CodedValue> lookupTable;

	/// <summary>
	/// Initializes the <see cref="TextDecorationSkipSetting"/> class.
	/// </summary>
	static TextDecorationSkipSetting()
	{
		// set up allowed values

		lookupTable = new Registry2<CodedValue>();
		lookupTable.Add(ResourceStrings2.GetString(-923326288), StyleCatalog.Primitives2.Value1);
		lookupTable.Add(ResourceStrings2.GetString(-923519975), StyleCatalog.Primitives2.Value2);
		lookupTable.Add(ResourceStrings2.GetString(-923519509), StyleCatalog.Primitives2.Value3);
		lookupTable.Add(ResourceStrings2.GetString(-923519490), StyleCatalog.Primitives2.Value4);
		lookupTable.Add(ResourceStrings2.GetString(-923519548), StyleCatalog.Primitives2.Value5);
		lookupTable.Add(ResourceStrings2.GetString(-923516475), StyleCatalog.Primitives2.Value6);
	}

	/// <summary>
	/// Gets the keyword.
	/// </summary>
	public override string Keyword()
	{
		return ResourceStrings2.GetString(-923511241);
	}

	/// <summary>
	/// Gets the property type.
	/// </summary>
	public override CssProperty GetValueType()
	{
		return CssProperty.TextDecorationSkip;
	}

	/// <summary>
	/// Gets whether the value is constant.
	/// </summary>
	public override bool IsConstant()
	{
		return true;
	}

	/// <summary>
	/// Creates the default value.
	/// </summary>
	public override CodedValue CreateDefault()
	{
		return StyleCatalog.Primitives2.Value2;
	}

	/// <summary>
	/// Gets the allowed values.
	/// </summary>
	/// <returns>The list.</returns>
	public override Registry2<CodedValue> GetLookupTable()
	{
		return lookupTable;
	}
}
