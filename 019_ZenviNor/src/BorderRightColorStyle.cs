/// <summary>
/// Describes the BorderRightColor property. It is not constant and defaults to currentColor. A
/// null, currentColor or initial value resolves to the computed value of the Color property, and
/// any other value goes to the base color resolution.
/// </summary>
internal sealed class BorderRightColorStyle : ColorValueResolver
	{
		public override string Keyword()
		{
			return ResourceStrings2.GetString(-923514143);
		}
		public override CssProperty GetValueType()
		{
			return CssProperty.BorderRightColor;
		}
		public override bool IsConstant()
		{
			return false;
		}
		public override CodedValue CreateDefault()
		{
			return StyleCatalog.Primitives2.CurrentColor;
		}
		public override CodedValue ResolveExpression(IResourceStore store, StyleResolver resolver, string expression, ObjectFlagTable flags, CodedValue value, int index)
		{
			if (value == null || StyleCatalog.Primitives2.CurrentColor == value || StyleCatalog.Primitives2.Initial == value)
			{
				// The Color property's index is looked up on each call rather than stored.
				return resolver.GetComputedValue(store, expression, resolver.GetPropertyIndex(CssProperty.Color));
			}
			return base.ResolveExpression(store, resolver, expression, flags, value, index);
		}
	}
