/// <summary>
/// Turns a parsed node into a style value according to GetDepth: 12 gives inherit, 35 a keyword
/// from the subclass table, and 36 a default text value; any other code throws.
/// </summary>
internal abstract class FallbackResolverBase : PropertyBase
{
	protected FallbackResolverBase()
	{
	}

	public override ValueCodeBase Resolve(INodeTree node, StyleResolver resolver)
	{
		switch (node.GetDepth())
		{
		case 12:
			return CssValues.CssValueSet.Inherit;
		case 35:
		{
			// The label is looked up exactly as written, whereas ResolverBase lowercases it first.
			ValueCodeBase value = GetKeywordTable().Find(node.GetLabel());
			if (value == null)
			{
				throw CreateInvalidKeywordError(node.GetLabel());
			}
			return value;
		}
		case 36:
			return TextValue.CreateDefault(node.GetLabel());
		default:
			throw CreateUnexpectedTokenError(node.GetDepth());
		}
	}
}
