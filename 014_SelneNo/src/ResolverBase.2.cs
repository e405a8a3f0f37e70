/*
 * Maps a parsed node to a style value according to GetDepth. 12 gives inherit, 24 and 36 give a
 * string literal of the label, and 41 goes to the subclass. 35 gives a keyword, looked up after
 * lowercasing, and any other code throws.
 */
using System;

internal abstract class ResolverBase : PropertyBase
{
	protected ResolverBase()
	{
	}

	public override ValueCodeBase Resolve(INodeTree node, StyleResolver resolver)
	{
		switch (node.GetDepth())
		{
		case 12:
			return CssValues.CssValueSet.Inherit;
		case 24:
		case 36:
			return new StringLiteral(node.GetLabel());
		case 41:
			return ResolveExtended(node, resolver);
		case 35:
		{
			ValueCodeBase value = GetKeywordTable().Find(node.GetLabel().ToLowerInvariant());
			if (value == null)
			{
				throw CreateInvalidKeywordError(node.GetLabel());
			}
			return value;
		}
		default:
			throw ErrorFactory.CreateUnexpectedToken(node.GetDepth());
		}
	}

	protected abstract ValueCodeBase ResolveExtended(INodeTree node, StyleResolver resolver);
}
