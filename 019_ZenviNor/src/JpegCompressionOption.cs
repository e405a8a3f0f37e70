/// <summary>
/// Reads a list of values for its keyword
/// </summary>
internal sealed class JpegCompressionOption : ReferenceReader
{
	/// <summary>
	/// One keyword table is filled once by the static constructor, and every CreateRegistry call
	/// returns that same instance.
	/// </summary>
	private static Registry2<CodedValue> keywords;

	static JpegCompressionOption()
	{
		keywords = new Registry2<CodedValue>();
		keywords.droj(ResourceStrings2.GetString(-923516854), StyleCatalog.Primitives2.fjwi);
		keywords.droj(ResourceStrings2.GetString(-923516839), StyleCatalog.Primitives2.fjwj);
	}

	public override string Keyword()
	{
		return ResourceStrings2.GetString(-923511556);
	}

	public override CssProperty GetValueType()
	{
		return CssProperty.ImageResolution;
	}

	public override bool IsConstant()
	{
		return true;
	}

	public override CodedValue CreateDefault()
	{
		// The default is a one-element NodeList, which matches the list shape that
		// CreateExpression builds.
		return new NodeList(new CodedValue[] { StyleCatalog.Primitives2.fjsn });
	}

	public override Registry2<CodedValue> CreateRegistry()
	{
		return keywords;
	}

	public override CodedValue CreateExpression(IValueAccessor accessor, StyleResolver resolver)
	{
		NodeList list = new NodeList();
		// Parses one value per accessor through the base reader and follows the accessor chain
		// until it returns null. The first accessor is parsed before any null check.
		do
		{
			list.Add(base.CreateExpression(accessor, resolver));
			accessor = accessor.__n645b89b8844a44c3ceaa77aa();
		}
		while (accessor != null);

		return list;
	}
}
