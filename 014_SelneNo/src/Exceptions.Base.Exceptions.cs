/*
 * Base for parsers whose keyword values come from a name table supplied by the subclass.
 */
using System;

internal abstract class OutlineStyleBase : CssColorParser
{
	protected abstract NamedDictionary<ValueCodeBase> GetNameTable();

	protected OutlineStyleBase()
	{
	}

	/// <summary>
	/// At depth 35 the label is lowercased and looked up. A miss, or any other depth, falls back to
	/// the base parser.
	/// </summary>
	public override ValueCodeBase ParseValue(INodeTree node, StyleResolver resolver)
	{
		if (node.GetDepth() == 35)
		{
			ValueCodeBase value = GetNameTable().Find(node.GetLabel().ToLowerInvariant());
			if (value != null)
			{
				return value;
			}
		}
		return base.ParseValue(node, resolver);
	}
}
