/*
 * A child node with an owner filter and its own list of child nodes. Clone gives the copy a new
 * list filled with clones of each child, so the copy's children are separate from this node's.
 * Accept visits this node before its children in list order, so a visitor walks the whole subtree
 * depth-first.
 */
using System.Collections.Generic;

internal sealed class CompositeNode7 : ChildNode2
{
	private readonly NodeFilter owner;

	private bool marked;

	private List<ChildNode2> children = new List<ChildNode2>();

	public CompositeNode7(NodeFilter owner) : this(owner, new BorderSet6())
	{
	}

	public CompositeNode7(NodeFilter owner, BorderSet6 borders)
	{
		Initialize(borders);
		this.owner = owner;
	}

	public override ChildNode2 Clone()
	{
		CompositeNode7 clone = (CompositeNode7)base.Clone();
		if (children != null)
		{
			clone.children = new List<ChildNode2>(children.Count);
			foreach (ChildNode2 child in children)
			{
				clone.AddChild(child.Clone());
			}
		}
		return clone;
	}

	internal void AddChild(ChildNode2 child)
	{
		children.Add(child);
	}

	internal IList<ChildNode2> GetChildren()
	{
		// Returns the live list, so changes made through it alter this node's children.
		return children;
	}

	internal NodeFilter GetOwner()
	{
		return owner;
	}

	public bool IsMarked()
	{
		return marked;
	}

	public void SetMarked(bool value)
	{
		marked = value;
	}

	public override void Accept(Paragraph3 visitor)
	{
		base.Accept(visitor);
		foreach (ChildNode2 child in children)
		{
			child.Accept(visitor);
		}
	}
}
