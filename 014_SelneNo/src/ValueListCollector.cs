/*
 * Defines a non-inheritable CSS property of the BorderBottomLeftRadius kind with one dependency
 * from CssValues.CssValueSet. Its values come from the given node and then each successive first
 * child, appending every base-collected value to one ValueList.
 */
using System.Runtime.CompilerServices;

internal sealed class ValueListCollector : CssProperty
{
	public ValueListCollector()
	{
	}

	[SpecialName]
	public override string GetName()
	{
		return StringTable.GetString(1522947140);
	}

	[SpecialName]
	public override CssProperty2 GetValueKind()
	{
		return CssProperty2.BorderBottomLeftRadius;
	}

	[SpecialName]
	public override bool IsInheritable()
	{
		return false;
	}

	public override ValueCodeBase GetDependencies()
	{
		return new ValueList(new ValueCodeBase[]
		{
			CssValues.CssValueSet.atzc,
		});
	}

	public override ValueCodeBase CollectValues(INodeTree node, StyleResolver resolver)
	{
		ValueList values = new ValueList();
		while (node != null)
		{
			values.ckhk(base.CollectValues(node, resolver));
			node = node.GetFirstChild();
		}
		return values;
	}
}
