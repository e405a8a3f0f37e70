/*
 * Base for document tree nodes that keeps its own NamedItemCollection2 context and links other
 * nodes into the tree beside its own tree node. Serializing first passes the attributes to the
 * abstract AddChild hook, then hands the node to HtmlSerializer. Name lookups and ToString go
 * through GetName2, and cloning goes through CloneNode.
 */
using System;
using System.IO;

internal abstract class DocumentNode : DocumentNode2, ICloneable
{
	public abstract string GetName2();
	public abstract ContentCategories CreateWriter();
	protected internal abstract void AddChild(IStringAttributes attributes);
	public abstract DocumentNode CloneNode();

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected readonly NamedItemCollection2 context = new NamedItemCollection2();

	protected DocumentNode()
	{
	}

	public NamedItemCollection2 GetContext()
	{
		return context;
	}

	/// <summary>
	/// Adds the specified item into the container.
	/// </summary>
	/// <param name="a">The item to be added.</param>
	/// <returns>The added item to allow chained calls.</returns>
	public virtual T
		AddChild<T>(T a) where T : DocumentNode
	{
		// The parent checks the node first when one exists; with no parent the node is linked
		// without any check.
		if (base.GetParentElement() != null)
		{
			base.GetParentElement().ValidateChild<T>(a);
		}
		TreeNode2<DocumentNode2> node = ((IQueueHolder)a).GetTreeNode();
		// The node becomes a sibling before this node's tree node, not a child. AssignSubtree then
		// gives it the owner document and a level one below this node's, so level 3 yields 2.
		treeNode.AddExistingSiblingBefore(node);
		this.AssignSubtree(a, ownerDocument, (byte)(level - 1));
		return a;
	}

	public virtual T
		RemoveChild<T>(T a) where T : DocumentNode
	{
		if (base.GetParentElement() != null)
		{
			base.GetParentElement().ValidateChild<T>(a);
		}
		TreeNode2<DocumentNode2> node = ((IQueueHolder)a).GetTreeNode();
		// Same steps as AddChild, except the node is linked as a sibling after this node's tree
		// node.
		treeNode.AddExistingSiblingAfter(node);
		this.AssignSubtree(a, ownerDocument, (byte)(level - 1));
		return a;
	}

	public override string
		ToCssString(IStringAttributes attributes)
	{
		// The hook receives the attributes before the serializer runs; WriteCss keeps the same
		// order.
		this.AddChild(attributes);
		string value = HtmlSerializer.SerializeNodeToString(this, attributes).ToString();
		return value;
	}

	public override void
		WriteCss(
			IStringAttributes attributes,
			TextWriter writer)
	{
		this.AddChild(attributes);
		HtmlSerializer.WriteNode(this, attributes, writer);
	}

	public override string
		GetName()
	{
		return this.GetName2();
	}

	object ICloneable.
		Clone()
	{
		return this.CloneNode();
	}

	public override string
		ToString()
	{
		return this.GetName2();
	}
}
