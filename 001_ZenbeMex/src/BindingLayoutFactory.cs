/// <summary>
/// Parses the text to a value source, then pairs its binding with a category filter derived from
/// that source and the item.
/// </summary>
internal static class BindingLayoutFactory
{
	internal static BindingLayout CreateLayout(ExpressionParser parser, char[] text, ExpressionItem item)
	{
		IValueSource source = parser.Parse(text);
		CategoryFilter filter = LookupHelpers.ToDescriptorFromHyy(source, (DocumentHandleBase)item);
		return new BindingLayout((Binding)source.GetValue(), filter);
	}
}
