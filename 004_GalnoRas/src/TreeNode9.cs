/*
 * Links tree nodes by parent and next sibling and keeps a list of Element2 children. GetChildren
 * returns that list itself, not a copy, and each setter changes only this node's link.
 */
using System.Collections.Generic;

internal sealed class TreeNode9
{
	private TreeNode9 parent;

	private TreeNode9 nextSibling;

	private readonly List<Element2> children = new List<Element2>();

	public TreeNode9()
	{
	}

	public IList<Element2> GetChildren()
	{
		return children;
	}

	public TreeNode9 GetParent()
	{
		return parent;
	}

	public void SetParent(TreeNode9 node)
	{
		parent = node;
	}

	public TreeNode9 GetNextSibling()
	{
		return nextSibling;
	}

	public void SetNextSibling(TreeNode9 node)
	{
		nextSibling = node;
	}
}
