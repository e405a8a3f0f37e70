/*
 * Parses a crop property value from a parsed node into a value object. Resolve picks the form by
 * the node's GetDepth value: an inherit value, the auto keyword, or a run of four components read
 * by ParseArguments. ParseArguments hands each component to ParseComponent, which accepts the auto
 * keyword itself and passes anything else to the base resolver. The property is not inherited and
 * defaults to auto.
 */
using System;

internal sealed class CropValueParser : CssProperty
{
	private const int InvalidArgumentsMessage = 1522948059;

	public CropValueParser()
	{
	}

	public override string GetName()
	{
		return StringTable.GetString(1522940614);
	}

	public override CssProperty2 GetBreakKind()
	{
		return CssProperty2.Crop;
	}

	public override bool IsInherited()
	{
		return false;
	}

	public override ValueCodeBase GetDefaultValue()
	{
		return CssValues.CssValueSet.Auto;
	}

	public override ValueCodeBase Resolve(INodeTree node, StyleResolver resolver)
	{
		// Only kinds 12, 35, 38 and 41 are accepted, and any other kind is rejected with
		// CreateKeyword. For kind 41 the node's path must also match a string-table name, ignoring
		// case, before its four arguments are read.
		switch (node.GetDepth())
		{
			case 12:
				return CssValues.CssValueSet.Inherit;
			case 35:
				if (node.GetLabel().Equals(CssValues.CssValueSet.Auto.GetStringValue(), StringComparison.InvariantCultureIgnoreCase))
				{
					return CssValues.CssValueSet.Auto;
				}
				throw CreateName(node.GetLabel());
			case 38:
				{
					TypedRecord[] values = ParseArguments(node, resolver);
					return new QuadArgumentNode(values[0], values[1], values[2], values[3]);
				}
			case 41:
				{
					if (!node.GetPath().Equals(StringTable.GetString(1522947793), StringComparison.InvariantCultureIgnoreCase))
					{
						throw CreateKeyword(node);
					}
					TypedRecord[] values = ParseArguments(node, resolver);
					return new CompositeDescriptor(values[0], values[1], values[2], values[3]);
				}
			default:
				throw CreateKeyword(node);
		}
	}

	internal TypedRecord ParseComponent(INodeTree node, StyleResolver resolver)
	{
		if (node.GetDepth() == 35)
		{
			if (node.GetLabel().Equals(CssValues.CssValueSet.Auto.GetStringValue(), StringComparison.InvariantCultureIgnoreCase))
			{
				return CssValues.CssValueSet.Auto;
			}
			throw CreateName(node.GetLabel());
		}
		return (TypedRecord)base.Resolve(node, resolver);
	}

	private TypedRecord[] ParseArguments(INodeTree node, StyleResolver resolver)
	{
		// The walk starts at the node after the given one and expects component, separator (a node
		// whose GetDepth is 0), component, and so on, filling slots 0 to 3. Fewer than four
		// components, or anything after the fourth, throws the same invalid-arguments error.
		TypedRecord[] values = new TypedRecord[4];
		node = node.GetNext();
		for (int i = 0; i < values.Length; i++)
		{
			if (node == null)
			{
				throw CreateString(StringTable.GetString(InvalidArgumentsMessage));
			}
			values[i] = ParseComponent(node, resolver);
			node = node.GetFirstChild();
			// After the fourth component no separator is sought; whatever follows is caught by the
			// null check after the loop.
			if (i == values.Length - 1)
			{
				break;
			}
			if (node == null || node.GetDepth() != 0)
			{
				throw CreateString(StringTable.GetString(InvalidArgumentsMessage));
			}
			node = node.GetFirstChild();
		}
		if (node != null)
		{
			throw CreateString(StringTable.GetString(InvalidArgumentsMessage));
		}
		return values;
	}
}
