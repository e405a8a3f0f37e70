/// <summary>
/// Resolves the top border color and defaults to currentColor. A null, currentColor or initial
/// value takes the element's computed color property, and any other value goes to the base
/// resolver.
/// </summary>
internal sealed class BorderTopColorMapper : ColorValueResolver
{
	public override string Keyword()
	{
		return ResourceStrings2.GetString(-923514616);
	}
	public override CssProperty GetValueType()
	{
		return CssProperty.BorderTopColor;
	}
	public override bool IsConstant()
	{
		return false;
	}
	public override CodedValue CreateDefault()
	{
		return StyleCatalog.Primitives2.CurrentColor;
	}
	public override CodedValue ResolveExpression(IResourceStore store, StyleResolver resolver, string text, ObjectFlagTable flags, CodedValue value, int index)
	{
		CodedValue current = value;
		// A null value is handled like currentColor here, so it never reaches the base resolver.
		if (current == null || current == StyleCatalog.Primitives2.CurrentColor || current == StyleCatalog.Primitives2.Initial)
			return resolver.GetComputedValue(store, text, resolver.GetPropertyIndex(CssProperty.Color));
		return base.ResolveExpression(store, resolver, text, flags, value, index);
	}
}
