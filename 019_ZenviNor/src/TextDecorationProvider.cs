/// <summary>
/// Resolves the text decoration color property: its keyword comes from a resource string, and it is
/// not constant. Its default is the shared fktl primitive, and that default or a missing value
/// resolves to the computed value of the color property.
/// </summary>
internal sealed class TextDecorationProvider : ColorValueResolver
{
	public override string Keyword()
	{
		return ResourceStrings2.GetString(-923511142);
	}

	public override CssProperty GetValueType()
	{
		return CssProperty.TextDecorationColor;
	}

	public override bool IsConstant()
	{
		return false;
	}

	public override CodedValue CreateDefault()
	{
		return StyleCatalog.Primitives2.fktl;
	}

	public override CodedValue ResolveExpression(IResourceStore store, StyleResolver resolver, string expression, ObjectFlagTable flags, CodedValue value, int index)
	{
		// The check compares against the shared default object itself, so only that instance or
		// null takes the color fallback.
		if (value == null || StyleCatalog.Primitives2.fktl == value)
		{
			return resolver.GetComputedValue(store, expression, resolver.GetPropertyIndex(CssProperty.Color));
		}
		return base.ResolveExpression(store, resolver, expression, flags, value, index);
	}
}
