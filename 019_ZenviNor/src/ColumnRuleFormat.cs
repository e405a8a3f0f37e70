/// <summary>
/// Style property handler for the column rule color. It is not constant, and its default is a
/// shared sentinel value that resolution replaces with the computed color property.
/// </summary>
internal sealed class ColumnRuleFormat : ColorValueResolver
{
	[System.Runtime.CompilerServices.SpecialName]
	public override string Keyword()
	{
		return ResourceStrings2.GetString(-923512434);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override CssProperty GetValueType()
	{
		return CssProperty.ColumnRuleColor;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsConstant()
	{
		return false;
	}

	public override CodedValue CreateDefault()
	{
		return StyleCatalog.Primitives2.fktl;
	}

	public override CodedValue ResolveExpression(IResourceStore store, StyleResolver resolver, string description, ObjectFlagTable additionalData, CodedValue value, int dataLength)
	{
		// This is a reference comparison, not value equality: only null or that exact default
		// instance falls back to the current color; any other value goes through base resolution.
		if (value == null || (object)StyleCatalog.Primitives2.fktl == (object)value)
		{
			return resolver.GetComputedValue(store, description, resolver.GetPropertyIndex(CssProperty.Color));
		}
		return base.ResolveExpression(store, resolver, description, additionalData, value, dataLength);
	}
}
