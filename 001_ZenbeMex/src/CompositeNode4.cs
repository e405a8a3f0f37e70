/*
 * Holds an ordered list of child layout nodes and keeps each child's parent link set to this node
 * when the child is inserted, appended or cloned. Visit and AttachChildren pass through the
 * children, Visit in list order and AttachChildren from last to first. Cloning starts from
 * MemberwiseClone, so CopyWithChildren must replace the shared list with either a deep-cloned list
 * or an empty one. The clones dictionary is handed unchanged to every child's Clone.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal abstract class CompositeNode4 : LayoutNode2
{
	/// <summary>
	/// Only the methods below change this list; the insert and append paths set the child's parent
	/// before adding it.
	/// </summary>
	private List<LayoutNode2> children = new List<LayoutNode2>();

	[IndexerName("fjzz")]
	public LayoutNode2 this[int index] => children[index];

	protected CompositeNode4()
	{
	}

	public override void Visit(NodeVisitor2 visitor)
	{
		foreach (LayoutNode2 item in children)
		{
			item.Visit(visitor);
		}
	}

	public void InsertChild(int index, LayoutNode2 child)
	{
		child.SetParent(this);
		children.Insert(index, child);
	}

	public void InsertChildren<T>(int index, IEnumerable<T> items) where T : LayoutNode2
	{
		foreach (T item in items)
		{
			// The index moves forward after each insert so the items keep their order: inserting
			// [a, b] at 2 leaves a at 2 and b at 3.
			InsertChild(index++, item);
		}
	}

	public void AppendChild(LayoutNode2 child)
	{
		child.SetParent(this);
		children.Add(child);
	}

	public void AppendChildren<T>(IEnumerable<T> items) where T : LayoutNode2
	{
		foreach (T item in items)
		{
			AppendChild(item);
		}
	}

	public void AppendChildrenArray<T>(T[] items) where T : LayoutNode2
	{
		foreach (T val in items)
		{
			AppendChild(val);
		}
	}

	public void RemoveChildAt(int index)
	{
		// A negative index or one at or past Count throws before RemoveAt is reached.
		if (0 > index || index >= children.Count)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1247105431));
		}
		children.RemoveAt(index);
	}

	public void RemoveAllChildren()
	{
		children.Clear();
	}

	public int IndexOfChild(LayoutNode2 child)
	{
		return children.IndexOf(child);
	}

	public override LayoutNode2 Clone(Dictionary<object, object> clones)
	{
		return CopyWithChildren(cloneChildren: true, clones);
	}

	public virtual CompositeNode4 CopyWithChildren(bool cloneChildren, Dictionary<object, object> clones)
	{
		CompositeNode4 obj = (CompositeNode4)MemberwiseClone();
		// Without this step the copy would share the original's list, and changes to one tree
		// would show up in the other.
		obj.children = (cloneChildren ? CloneChildren(obj, clones) : new List<LayoutNode2>());
		return obj;
	}

	public static bool IsEmpty(CompositeNode4 node)
	{
		// A null node counts as empty, so callers need no separate null check.
		if (node != null)
		{
			return node.ChildCount() == 0;
		}
		return true;
	}

	private List<LayoutNode2> CloneChildren(CompositeNode4 parent, Dictionary<object, object> clones)
	{
		List<LayoutNode2> list = new List<LayoutNode2>();
		for (int i = 0; i < children.Count; i++)
		{
			LayoutNode2 clone = children[i].Clone(clones);
			// Each clone is linked to the new parent, not to the node it was cloned from.
			clone.SetParent(parent);
			list.Insert(i, clone);
		}
		return list;
	}

	public override LayoutNode2 AttachChildren(CompositeNode4 parent)
	{
		// Walks from the last child to the first, passing this node to each child.
		for (int num = ChildCount() - 1; num >= 0; num--)
		{
			children[num].AttachChildren(this);
		}
		return this;
	}

	public int ChildCount()
	{
		return children.Count;
	}
}
