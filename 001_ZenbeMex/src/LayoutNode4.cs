/*
 * Tree node carrying a level, class names, attributes, text and an enabled flag, linked to a
 * parent and a list of children. AddChild sets the child's parent, while RemoveChild leaves the
 * removed child's parent as it was. The class and attribute getters return copies, and CloneNode
 * deep-copies the subtree with fresh sets and a null parent at its root.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal sealed class LayoutNode4
{
	protected IList<LayoutNode4> children;

	protected int level;

	protected ISet<string> classes;

	protected LayoutNode4 parent;

	protected ISet<NamedValue> attributes;

	protected string text;

	protected bool isEnabled;

	public LayoutNode4(IEnumerable<LayoutNode4> children, int level, ISet<string> classes, LayoutNode4 parent, ISet<NamedValue> attributes, string text, bool isEnabled)
	{
		// Children are copied into a new list, and null gives an empty one; classes and attributes
		// are kept as passed.
		this.children = ((children == null) ? new List<LayoutNode4>() : new List<LayoutNode4>(children));
		this.level = level;
		this.classes = classes;
		this.parent = parent;
		this.attributes = attributes;
		this.text = text;
		this.isEnabled = isEnabled;
	}

	public int GetLevel()
	{
		return level;
	}

	public bool IsEnabled()
	{
		return isEnabled;
	}

	public void SetEnabled(bool value)
	{
		isEnabled = value;
	}

	public ISet<NamedValue> GetAttributes()
	{
		// Returns a copy, so changes by the caller do not reach the node.
		return new HashSet<NamedValue>(attributes);
	}

	public string GetText()
	{
		return text;
	}

	public bool HasChildren()
	{
		return children.Count != 0;
	}

	public ISet<string> GetClasses()
	{
		return new HashSet<string>(classes);
	}

	public void SetClasses(ISet<string> value)
	{
		// Stores a copy of the given set.
		classes = new HashSet<string>(value);
	}

	public LayoutNode4 GetParent()
	{
		return parent;
	}

	public void SetParent(LayoutNode4 value)
	{
		parent = value;
	}

	public void AddChild(LayoutNode4 child)
	{
		// Does not remove the child from an earlier parent's list.
		child.SetParent(this);
		children.Add(child);
	}

	public bool HasClass(string name)
	{
		return classes.Contains(name);
	}

	public void RemoveChild(LayoutNode4 child)
	{
		children.Remove(child);
	}

	public override string ToString()
	{
		return FormatTree(string.Empty);
	}

	/// <summary>
	/// Each level writes the indent before the text and the closing line, and recurses into
	/// children with the indent extended.
	/// </summary>
	public string FormatTree(string indent)
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append(indent);
		stringBuilder.Append(text);
		stringBuilder.AppendLine(StringTable.cgza(1247208986));
		foreach (LayoutNode4 item in children)
		{
			stringBuilder.Append(item.FormatTree(indent + StringTable.cgza(1247374018)));
		}
		stringBuilder.Append(indent);
		stringBuilder.AppendLine(StringTable.cgza(1247157112));
		return stringBuilder.ToString();
	}

	public object Clone()
	{
		return CloneNode();
	}

	public LayoutNode4 CloneNode()
	{
		// The copy starts with no children and no parent; AddChild then links each cloned child to
		// it.
		LayoutNode4 copy = new LayoutNode4(null, level, new HashSet<string>(classes), null, new HashSet<NamedValue>(attributes), text, isEnabled);
		foreach (LayoutNode4 item in children)
		{
			copy.AddChild(item.CloneNode());
		}
		return copy;
	}
}
