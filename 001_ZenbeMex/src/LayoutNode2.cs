/*
 * A node with a title, description, style, tag and child list, set and read through paired
 * accessor methods. It dispatches visitors through cfaa and reports kind dlcd. Copy makes a deep
 * copy of the child tree.
 */
using System.Collections.Generic;

internal sealed class LayoutNode2 : Element3
{
	private string title;

	private string description;

	private NodeStyle style;

	private string tag;

	private List<Element3> children;

	internal override void Accept(INodeVisitor2 visitor)
	{
		visitor.cfaa(this);
	}

	internal override NodeKind Kind()
	{
		return NodeKind.dlcd;
	}

	internal string Title2()
	{
		return title;
	}

	internal void Title2(string value)
	{
		title = value;
	}

	internal string Description2()
	{
		return description;
	}

	internal void Description2(string value)
	{
		description = value;
	}

	internal NodeStyle Style2()
	{
		return style;
	}

	internal void Style2(NodeStyle value)
	{
		style = value;
	}

	internal string Tag2()
	{
		return tag;
	}

	internal void Tag2(string value)
	{
		tag = value;
	}

	internal List<Element3> Children2()
	{
		return children;
	}

	internal void Children2(List<Element3> value)
	{
		children = value;
	}

	internal override Element3 Copy()
	{
		// MemberwiseClone shares the title, description, tag and style references with the
		// original. The child list is then replaced, so changing the copy's children does not
		// change the original's. Children2 must be non-null before Copy, because its Count is
		// read.
		LayoutNode2 obj = (LayoutNode2)MemberwiseClone();
		obj.Children2(new List<Element3>(Children2().Count));
		foreach (Element3 item in Children2())
		{
			// Each child is copied recursively through its own Copy, so nested nodes are
			// duplicated too.
			obj.Children2().Add(item.Copy());
		}
		return obj;
	}
}
