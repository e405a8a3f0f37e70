/*
 * A mutable tree node carrying a label, a depth, an active flag, string tags and feature values.
 * Its children are kept in its own list, and AddChild links them back through Parent. Tag and
 * feature getters return copies, FormatTree renders the subtree as indented text, and DeepCopy
 * rebuilds the whole subtree with copied sets.
 */
using System.Collections.Generic;
using System.Text;

/// <summary>
/// A labelled node that holds tags, features and child nodes.
/// </summary>
internal sealed class TreeNode2
{
	protected IList<TreeNode2> children;
	protected int Depth;
	protected ISet<string> tags;
	protected TreeNode2 Parent;
	protected ISet<PropertyValueWrapper> Features;
	protected string Label;
	protected bool Active;

	public TreeNode2(IEnumerable<TreeNode2> children, int depth, ISet<string> tags, TreeNode2 parent, ISet<PropertyValueWrapper> features, string label, bool active)
	{
		// The child sequence is copied, but these children keep their own Parent; only AddChild
		// reassigns it.
		this.children = children == null ? new List<TreeNode2>() : new List<TreeNode2>(children);
		Depth = depth;
		this.tags = tags;
		Parent = parent;
		Features = features;
		Label = label;
		Active = active;
	}

	public int GetDepth()
	{
		return Depth;
	}

	public bool IsActive()
	{
		return Active;
	}

	public void SetActive(bool active)
	{
		Active = active;
	}

	public ISet<PropertyValueWrapper> GetFeatures()
	{
		// Returns a new set, so callers cannot change the node's features; a null set given to the
		// constructor makes this throw ArgumentNullException.
		return new HashSet<PropertyValueWrapper>(Features);
	}

	public string GetLabel()
	{
		return Label;
	}

	public bool HasChildren()
	{
		return children.Count != 0;
	}

	public ISet<string> GetTags()
	{
		// Returns a copy, so edits to the result leave the node's tags unchanged.
		return new HashSet<string>(tags);
	}

	public void SetTags(ISet<string> tags)
	{
		this.tags = new HashSet<string>(tags);
	}

	public TreeNode2 GetParent()
	{
		return Parent;
	}

	public void SetParent(TreeNode2 parent)
	{
		Parent = parent;
	}

	public void AddChild(TreeNode2 child)
	{
		child.SetParent(this);
		children.Add(child);
	}

	public bool HasTag(string tag)
	{
		return tags.Contains(tag);
	}

	public void RemoveChild(TreeNode2 child)
	{
		// The removed child keeps its Parent reference.
		children.Remove(child);
	}

	public override string ToString()
	{
		return FormatTree(string.Empty);
	}

	/// <summary>
	/// Writes this node and its children, each level indented further.
	/// </summary>
	public string FormatTree(string indent)
	{
		StringBuilder builder = new StringBuilder();
		builder.Append(indent);
		builder.Append(Label);
		builder.AppendLine(StringTable2.Lookup(-2076939450));
		foreach (TreeNode2 child in children) {
			// Each level appends the same looked-up string to the indent, and the recursion goes
			// as deep as the subtree.
			builder.Append(child.FormatTree(indent + StringTable2.Lookup(-2076683500)));
		}
		builder.Append(indent);
		builder.AppendLine(StringTable2.Lookup(-2076769271));
		return builder.ToString();
	}

	public object Clone()
	{
		return DeepCopy();
	}

	public TreeNode2 DeepCopy()
	{
		// The copy's root has no parent, and every child copy is attached through AddChild, so
		// parent links point into the new tree; Depth is copied unchanged.
		TreeNode2 copy = new TreeNode2(null, Depth, new HashSet<string>(tags), null, new HashSet<PropertyValueWrapper>(Features), Label, Active);
		foreach (TreeNode2 child in children) {
			copy.AddChild(child.DeepCopy());
		}
		return copy;
	}
}
