/*
 * Represents one node of a layout tree whose children are created by kind through the Create
 * factory. Create only builds a node, while CreateAndAppend, AddChild, InsertChild, InsertAfter
 * and InsertBefore also place it in a child list. The child list and the extras list are made
 * lazily by EnsureChildren and EnsureExtras. CopyFrom copies a node's settings and recreates its
 * subtree, and Equals compares two subtrees recursively.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Text;

/// <summary>
/// A node in a tree of layout elements.
/// </summary>
internal abstract class LayoutNode : LayoutCell
{
	/// <summary>
	/// Stored as a LayoutCell, but GetParent casts it to LayoutNode, so any other kind of cell here
	/// makes that cast throw.
	/// </summary>
	[Tracked]
	internal LayoutCell parent;
	private ConfigSource source;
	internal List<LayoutNode> children;
	internal float offsetX;
	internal float offsetY;
	/// <summary>
	/// A bit set read by HasFlag and added to by AddFlag; no member shown clears bits.
	/// </summary>
	private int flags;
	internal ArrayList extras;
	internal SizeF size = SizeF.Empty;

	internal LayoutNode(Workbook workbook, LayoutCell parent, ConfigSource source) : base(0, 0, workbook.GetWorksheets())
	{
		this.parent = parent;
		this.source = source;
	}

	internal Workbook GetContext()
	{
		return context.GetWorkbook();
	}

	public LayoutNode GetParent()
	{
		return (LayoutNode)parent;
	}

	public void SetParent(LayoutNode node)
	{
		parent = node;
	}

	internal virtual void WriteText(StringBuilder builder)
	{
	}

	internal virtual void WriteDebug(StringBuilder builder)
	{
	}

	internal virtual void CopyFrom(LayoutNode node, CopyContext copyContext)
	{
		// Copied children are appended to this node's existing children, not put in their place.
		// Extras are copied only when the source has at least one item.
		size = node.size;
		if (node.extras != null)
		{
			if (node.EnsureExtras().Count > 0)
			{
				EnsureExtras().AddRange(node.extras);
			}
		}
		flags = node.flags;
		offsetX = node.offsetX;
		offsetY = node.offsetY;
		if (node.children != null)
		{
			foreach (LayoutNode child in node.children)
			{
				// Each child is rebuilt from its own kind under this node and then copied in turn,
				// so the whole subtree is duplicated.
				CreateAndAppend(child.GetKind2(), GetContext(), this).CopyFrom(child, copyContext);
			}
		}
	}

	internal override void CopyFrom(LayoutCell cell, CopyContext copyContext)
	{
		CopyFrom((LayoutNode)cell, copyContext);
	}

	public LayoutNode AddChild(ConfigSource kind)
	{
		return CreateAndAppend(kind, GetContext(), this);
	}

	public void AppendChild(LayoutNode node)
	{
		EnsureChildren().Add(node);
	}

	public LayoutNode InsertChild(int index, ConfigSource kind)
	{
		LayoutNode node = Create(kind, GetContext(), this);
		EnsureChildren().Insert(index, node);
		return node;
	}

	public LayoutNode InsertAfter(ConfigSource kind)
	{
		LayoutNode node = null;
		if (GetParent() != null)
		{
			LayoutNode parentNode = GetParent();
			node = Create(kind, parentNode.GetContext(), parentNode);
			int index = parentNode.EnsureChildren().IndexOf(this);
			// IndexOf returns at most Count-1, so the index is always incremented. The new node
			// goes right after this one, or at the front (index 0) when this node is not found.
			if (index < parentNode.EnsureChildren().Count)
			{
				index++;
			}
			parentNode.EnsureChildren().Insert(index, node);
		}
		return node;
	}

	public LayoutNode InsertBefore(ConfigSource kind)
	{
		LayoutNode node = null;
		if (GetParent() != null)
		{
			LayoutNode parentNode = GetParent();
			node = Create(kind, parentNode.GetContext(), parentNode);
			int index = parentNode.EnsureChildren().IndexOf(this);
			// Inserting at this node's index places the new node directly before this node; when
			// this node is missing, the insert goes at the front.
			if (index < 0)
			{
				index = 0;
			}
			parentNode.EnsureChildren().Insert(index, node);
		}
		return node;
	}

	public LayoutNode GetChildAt(int index)
	{
		// Calling this creates an empty child list when none exists, and any out-of-range index
		// returns null.
		if (index < 0 || index >= EnsureChildren().Count)
		{
			return null;
		}
		return EnsureChildren()[index];
	}

	public void RemoveFromParent()
	{
		if (GetParent() != null)
		{
			GetParent().RemoveChild(this);
		}
	}

	public void RemoveChild(LayoutNode node)
	{
		// Unlike most members here, this uses the list directly, so a child list must already
		// exist.
		children.Remove(node);
	}

	public void RemoveChildAt(int index)
	{
		children.RemoveAt(index);
	}

	public void ClearChildren()
	{
		if (children != null)
		{
			children.Clear();
		}
	}

	public override bool Equals(object obj)
	{
		LayoutNode other = obj as LayoutNode;
		if (other == null)
		{
			return false;
		}
		bool result = false;
		if (base.Equals(obj))
		{
			// Children must match pairwise in order, and parents must be the same reference rather
			// than equal values.
			if (flags == other.flags
				&& GetKind() == other.GetKind()
				&& GetKind2() == other.GetKind2()
				&& GetContext() == other.GetContext()
				&& EnsureChildren().Count == other.EnsureChildren().Count
				&& GetParent() == other.GetParent())
			{
				result = true;
				for (int i = 0; i < EnsureChildren().Count; i++)
				{
					if (!EnsureChildren()[i].Equals(other.EnsureChildren()[i]))
					{
						result = false;
						break;
					}
				}
			}
		}
		return result;
	}

	public static LayoutNode Create(ConfigSource kind, Workbook workbook, LayoutNode parent)
	{
		LayoutNode node = null;
		if (kind == ConfigSource.Text)
		{
			node = new TextNode(workbook, parent);
		}
		else if (kind >= ConfigSource.FlagFirst && kind <= ConfigSource.FlagLast)
		{
			node = new FlaggedNode(workbook, parent, kind);
		}
		else
		{
			switch (kind)
			{
				case ConfigSource.Side:
					node = new SideExtension(workbook, parent, null);
					break;
				case ConfigSource.Group:
					node = new GroupNode(workbook, parent, kind);
					break;
				case ConfigSource.Bullet:
					node = new BulletNode(workbook, parent, kind);
					break;
				case ConfigSource.Key:
					node = new EqualityKey(workbook, parent, kind);
					break;
				case ConfigSource.SplitText:
					node = new SplitTextNode(workbook, parent, kind);
					break;
				case ConfigSource.Label:
					node = new LabelNode(workbook, parent, kind);
					break;
				case ConfigSource.Panel:
					node = new PanelNode(workbook, parent, kind);
					break;
				case ConfigSource.ExtensionState1:
				case ConfigSource.ExtensionState2:
				case ConfigSource.ExtensionState3:
				case ConfigSource.ExtensionState4:
					node = new ExtensionFlagState(workbook, parent, kind);
					break;
				case ConfigSource.Index:
					node = new IndexNode(workbook, parent, kind);
					break;
				case ConfigSource.FlaggedElement:
					node = new FlaggedElement(workbook, parent, kind);
					break;
				case ConfigSource.List:
					node = new ListNode(workbook, parent, kind);
					break;
				case ConfigSource.Options:
					node = new OptionSet(workbook, parent, kind);
					break;
				case ConfigSource.Container:
					node = new ContainerNode(workbook, parent, kind);
					break;
				case ConfigSource.Block:
					node = new BlockNode(workbook, parent, kind);
					break;
				default:
					node = new NamedItem3(workbook, parent, kind);
					break;
			}
		}
		return node;
	}

	internal LayoutNode CreateAndAppend(ConfigSource kind, Workbook workbook, LayoutNode parent)
	{
		// The node is added to this node's list, even though the parent argument may be a
		// different node.
		LayoutNode node = Create(kind, workbook, parent);
		EnsureChildren().Add(node);
		return node;
	}

	public override ItemKind GetKind()
	{
		return ItemKind.Node;
	}

	public ConfigSource GetKind2()
	{
		return source;
	}

	internal List<LayoutNode> EnsureChildren()
	{
		if (children == null)
		{
			children = new List<LayoutNode>();
		}
		return children;
	}

	internal bool HasFlag(int flag)
	{
		return (flags & flag) != 0;
	}

	internal void AddFlag(int flag)
	{
		flags |= flag;
	}

	internal ArrayList EnsureExtras()
	{
		if (extras == null)
		{
			extras = new ArrayList();
		}
		return extras;
	}
}
