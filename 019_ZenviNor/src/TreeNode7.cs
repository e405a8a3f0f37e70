/*
 * Holds a named node with numeric content and a child list that callers can add to, searched by
 * exact, case-sensitive name.
 */
using System.Collections.Generic;

internal sealed class TreeNode7
{
	public readonly string name;

	public readonly NumericArrayBase content;

	public readonly List<TreeNode7> children;

	public TreeNode7(string nodeName, NumericArrayBase nodeContent)
	{
		name = nodeName;
		content = nodeContent;
		children = new List<TreeNode7>();
	}

	public bool HasChild(string childName)
	{
		return FindChild(childName) != null;
	}

	public TreeNode7 FindChild(string childName)
	{
		// Returns the first child with that name, or null. FindChildren returns every match, or an
		// empty list when none match.
		return children.Find((TreeNode7 child) => child.name == childName);
	}

	public List<TreeNode7> FindChildren(string childName)
	{
		return children.FindAll((TreeNode7 child) => child.name == childName);
	}
}
