/// <summary>
/// Rule for the drop-initial value type. Its lookup registry is built once in the static
/// constructor with one keyword mapped to the default primitive. CreateExpression lets the base
/// parse the value. When the result's code is 1, it casts the result and accepts it only if the
/// second code is 23 or 1, and otherwise throws the error from FromIdentifier.
/// </summary>
internal sealed class DefaultValueRule : SymbolReferenceReader
{
	private static Registry2<CodedValue> lookup;

	public override string Keyword()
	{
		return ResourceStrings2.GetString(-923512313);
	}

	public override CssProperty GetValueType()
	{
		return CssProperty.DropInitialValue;
	}

	public override bool IsConstant()
	{
		return false;
	}

	public override CodedValue CreateDefault()
	{
		return StyleCatalog.Primitives2.DefaultValue;
	}

	public override Registry2<CodedValue> CreateLookup()
	{
		return lookup;
	}

	static DefaultValueRule()
	{
		lookup = new Registry2<CodedValue>();
		lookup.Add(ResourceStrings2.GetString(-923354851), StyleCatalog.Primitives2.DefaultValue);
	}

	public override CodedValue CreateExpression(IValueAccessor accessor, StyleResolver resolver)
	{
		CodedValue value = base.CreateExpression(accessor, resolver);
		if (value.GetCode() == 1)
		{
			KeyedPropertyBase property = (KeyedPropertyBase)(object)value;
			if (property.GetCode2() != 23 && property.GetCode2() != 1)
			{
				throw FromIdentifier(accessor);
			}
		}
		return value;
	}
}
