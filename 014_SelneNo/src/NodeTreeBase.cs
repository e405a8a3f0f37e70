/*
 * Tree adaptor that passes nodes around as plain objects and casts them to ITreeNode for child
 * access. Node creation, lookup and typing are left to subclasses. Copying a tree calls
 * CreateNode, SetNodeType, SetValue and AddChild recursively. MakeRoot and NormalizeNode unwrap a
 * node whose IsLeaf is true when it has exactly one child. The child count comes from GetDepth
 * throughout.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Diagnostics.CodeAnalysis;

internal abstract class NodeTreeBase : IObjectAccessor
{
	/// <summary>
	/// Maps each node object to its id by the node's Equals and GetHashCode. The table stays null
	/// until the first GetUniqueId call.
	/// </summary>
	protected IDictionary uniqueIds;

	/// <summary>
	/// The next id to hand out; ids start at 1 and grow by one per new node.
	/// </summary>
	protected int nextId = 1;

	public abstract object CreateNode(object payload);

	public abstract object SelectNode(IGlyphEntry query);

	public abstract void SetNodeAttribute(object node, IGlyphEntry startEntry, IGlyphEntry stopEntry);

	public abstract int GetNodeDepth(object node);

	public abstract int GetNodeWidth(object node);

	public abstract IGlyphEntry ToQuery(object node);

	public abstract IGlyphEntry CreateQuery(int type, string text);

	public abstract IGlyphEntry CreateQuery(IGlyphEntry source);

	public abstract object DuplicateNode(object node);

	public abstract void SetValue(object node, object value);

	public abstract int GetNodeType(object node);

	public abstract void SetNodeType(object node, int type);

	public abstract void ReplaceChildren(object parent, int startIndex, int stopIndex, object replacement);

	public virtual object SelectRoot()
	{
		return SelectNode((IGlyphEntry)null);
	}

	public virtual object CreateBinding(IGlyphMap map, IGlyphEntry start, IGlyphEntry stop, ReaderException error)
	{
		return new RangeExpression(map, start, stop, error);
	}

	public virtual bool IsCollectionNode(object node)
	{
		// Returns IsLeaf unchanged. This is the same flag that MakeRoot and NormalizeNode test.
		return ((ITreeNode)node).IsLeaf();
	}

	public virtual object DuplicateTree(object node)
	{
		return DuplicateTree(node, null);
	}

	/// <summary>
	/// A null node gives null. Otherwise the node is created from the source, its type is copied,
	/// and each child is copied recursively and added. SetValue receives the source parent, which
	/// is null on the top call.
	/// </summary>
	public virtual object DuplicateTree(object node, object parent)
	{
		if (node == null)
		{
			return null;
		}
		object obj = CreateNode(node);
		SetNodeType(obj, GetNodeType(node));
		SetValue(obj, parent);
		int num = GetChildCount(node);
		for (int i = 0; i < num; i++)
		{
			object child = GetChild(node, i);
			object copy = DuplicateTree(child, node);
			AddChild(obj, copy);
		}
		return obj;
	}

	public virtual void AddChild(object parent, object child)
	{
		if (parent != null && child != null)
		{
			((ITreeNode)parent).AddChild((ITreeNode)child);
		}
	}

	/// <summary>
	/// A null oldRoot returns newRoot unchanged. If newRoot's IsLeaf is true, one child replaces
	/// it, two or more throw, and none keeps it. For example, a flagged node holding X, with
	/// oldRoot R, returns X with R added as a child.
	/// </summary>
	public virtual object MakeRoot(object newRoot, object oldRoot)
	{
		ITreeNode obj = (ITreeNode)newRoot;
		ITreeNode child = (ITreeNode)oldRoot;
		if (oldRoot == null)
		{
			return newRoot;
		}
		if (obj.IsLeaf())
		{
			int num = obj.GetDepth();
			if (num == 1)
			{
				obj = obj.GetChild(0);
			}
			else if (num > 1)
			{
				throw new ArgumentException(StringDecoder.DecodeString(312693530));
			}
		}
		obj.AddChild(child);
		return obj;
	}

	/// <summary>
	/// A flagged node with no children becomes null. A flagged node with one child yields that
	/// child, detached with parent null and index -1. All other nodes, and null, are returned as
	/// they are.
	/// </summary>
	public virtual object NormalizeNode(object node)
	{
		ITreeNode treeNode = (ITreeNode)node;
		if (treeNode != null && treeNode.IsLeaf())
		{
			if (treeNode.GetDepth() == 0)
			{
				treeNode = null;
			}
			else if (treeNode.GetDepth() == 1)
			{
				treeNode = treeNode.GetChild(0);
				treeNode.SetParent(null);
				treeNode.SetChildIndex(-1);
			}
		}
		return treeNode;
	}

	public virtual object MakeRoot(IGlyphEntry newRoot, object oldRoot)
	{
		return MakeRoot(SelectNode(newRoot), oldRoot);
	}

	/// <summary>
	/// Sets the type on the entry returned by CreateQuery and then looks that entry up. A lookup
	/// result that is not an ITreeNode throws at the cast.
	/// </summary>
	public virtual object SelectNode(int type, IGlyphEntry query)
	{
		query = CreateQuery(query);
		query.SetType(type);
		return (ITreeNode)SelectNode(query);
	}

	public virtual object SelectNode(int type, IGlyphEntry query, string caption)
	{
		query = CreateQuery(query);
		query.SetType(type);
		query.SetCaption(caption);
		return (ITreeNode)SelectNode(query);
	}

	public virtual object SelectNode(int type, string text)
	{
		IGlyphEntry query = CreateQuery(type, text);
		return (ITreeNode)SelectNode(query);
	}

	/// <summary>
	/// Always returns 0. SetPosition and SetNodeName throw NotSupportedException unless a subclass
	/// overrides them.
	/// </summary>
	public virtual int GetPosition(object node)
	{
		return 0;
	}

	public virtual void SetPosition(object node, int position)
	{
		throw new NotSupportedException(StringDecoder.DecodeString(312693464));
	}

	public virtual string GetNodeName(object node)
	{
		return ((ITreeNode)node).GetLabel();
	}

	public virtual void SetNodeName(object node, string name)
	{
		throw new NotSupportedException(StringDecoder.DecodeString(312693464));
	}

	public virtual object GetChild(object node, int index)
	{
		return ((ITreeNode)node).GetChild(index);
	}

	/// <summary>
	/// Inserts the child at the index through InsertChild.
	/// </summary>
	public virtual void SetChild(object node, int index, object child)
	{
		((ITreeNode)node).InsertChild(index, (ITreeNode)child);
	}

	public virtual object DeleteChild(object node, int index)
	{
		return ((ITreeNode)node).DeleteChild(index);
	}

	public virtual int GetChildCount(object node)
	{
		return ((ITreeNode)node).GetDepth();
	}

	/// <summary>
	/// Returns the stored id, or assigns nextId and then advances it. For example, A gets 1, then B
	/// gets 2, and A asked again still gets 1.
	/// </summary>
	public int GetUniqueId(object node)
	{
		if (uniqueIds == null)
		{
			uniqueIds = new Hashtable();
		}
		object obj = uniqueIds[node];
		if (obj != null)
		{
			return (int)obj;
		}
		int num = nextId;
		uniqueIds[node] = num;
		nextId++;
		return num;
	}
}
