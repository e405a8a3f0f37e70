/*
 * Generic tree node whose int key, leaf flag and payload are fixed at construction, with a parent
 * link and an ordered child list. AddChild sets the child's parent to this node and its level to
 * this node's level plus one, then appends it. Levels of the child's own descendants are not
 * updated, so they are right only when subtrees are built from the top down. A node never added as
 * a child stays at level 0.
 */
using System.Collections.Generic;
using ZenbeMex.XAttr;

internal sealed class TreeNode<T> where T : class
{
	public TreeNode(int d, bool e, T x)
	{
		this.key = d;
		this.isLeaf = e;
		this.payload = x;
	}

	public void AddChild(TreeNode<T> d)
	{
		d.parent = this;
		d.SetLevel(this.Level() + 1);
		this.Children().Add(d);
	}

	public TreeNode<T> Parent()
	{
		return this.parent;
	}

	public int Key()
	{
		return this.key;
	}

	public int Level()
	{
		return this.level;
	}

	private void SetLevel(int d)
	{
		this.level = d;
	}

	public List<TreeNode<T>> Children()
	{
		return this.children;
	}

	public bool IsLeaf()
	{
		return this.isLeaf;
	}

	public T Payload()
	{
		return this.payload;
	}

	private readonly int key;

	private int level;

	private readonly bool isLeaf;

	private readonly T payload;

	[LinkAttribute]
	private TreeNode<T> parent;

	private readonly List<TreeNode<T>> children = new List<TreeNode<T>>();
}
