/*
 * Presents a composite document node as a list of comparable change items. Enumeration, direct
 * changes, deep changes and field-start changes are each built lazily from the container's
 * children and cached in their own field. Add and InsertBefore change the container and then call
 * ResetCache, so the next read rebuilds from the updated tree. CollectChanges maps each node to a
 * wrapper by trying type groups in a fixed order: structural, container, field, cell, then the
 * remaining kinds. Node types that none of these handle produce nothing.
 */
using System.Collections.Generic;
using System.Diagnostics;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Markup;
using ZenbeMex.Math;
using ZenbeMex.Tables;
using GalnoRas.Comparison.Result;

internal class ComparisonNodeList : DocumentNodeItem, IChangeGroup, IStyledChange, System.Collections.IEnumerable
{
	/// <summary>
	/// The wrapped node; every item and change is derived from its children, and GetCount reads its
	/// Count directly rather than a cache.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly CompositeNode container;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private List<DocumentNodeItem> items;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private List<IStyledChange> deepChanges;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private List<IStyledChange> directChanges;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private List<IStyledChange> fieldChanges;

	internal ComparisonNodeList(CompositeNode node)
		: base(node)
	{
		container = node;
		this.ResetCache();
	}

	public virtual System.Collections.IEnumerator GetEnumerator()
	{
		if (items == null)
		{
			// The item list wraps each direct child in a DocumentNodeItem and is reused until the
			// next Add or InsertBefore.
			items = this.CreateItems();
		}
		return items.GetEnumerator();
	}

	public int GetCount()
	{
		return container.Count;
	}

	public IStyledChange[] GetChanges(bool isDeep)
	{
		if (isDeep)
		{
			if (deepChanges == null)
			{
				deepChanges = this.CollectChanges(NodeType.Any, true);
			}
			// ToArray hands out a new array on each call, so callers cannot alter the cached list.
			return deepChanges.ToArray();
		}
		if (directChanges == null)
		{
			directChanges = this.CollectChanges(NodeType.Any, false);
		}
		return directChanges.ToArray();
	}

	public IStyledChange[] GetAll()
	{
		if (fieldChanges == null)
		{
			// Field changes are deep and limited to FieldStart nodes, so only FieldStartItem
			// wrappers can appear here.
			fieldChanges = this.CollectChanges(NodeType.FieldStart, true);
		}
		return fieldChanges.ToArray();
	}

	public StyleChangeInfo[] GetStyleChanges(bool distinct, bool skipChildren)
	{
		List<StyleChangeInfo> list = new List<StyleChangeInfo>();
		foreach (IStyledChange cell in Children())
		{
			// With skipChildren true, every child is passed over and the result is empty.
			if (skipChildren)
			{
				continue;
			}
			StyleChangeInfo[] array = cell.StyleChanges();
			for (int i = 0; i < array.Length; i++)
			{
				StyleChangeInfo item = array[i];
				// Distinct mode keeps the first occurrence of each item by List.Contains equality,
				// a linear scan per item; otherwise duplicates across children are all kept.
				if (distinct)
				{
					if (!list.Contains(item))
					{
						list.Add(item);
					}
				}
				else
				{
					list.Add(item);
				}
			}
		}
		return list.ToArray();
	}

	public bool HasStyleChange(bool namedOnly)
	{
		foreach (IStyledChange item in Children())
		{
			if (namedOnly)
			{
				// In named mode only children implementing INamedNode2 count; the method returns
				// on the first qualifying child with at least one style change.
				if (item is INamedNode2 && item.StyleChanges().Length != 0)
				{
					return true;
				}
			}
			else if (item.StyleChanges().Length != 0)
			{
				return true;
			}
		}
		return false;
	}

	public void Add(IStyledChange change, bool clone = false)
	{
		// A BreakNode is treated as a group: the target nodes of its children are appended in
		// order instead of the break itself. Both branches require StyleChangeItem instances, or
		// the cast throws.
		if (change is BreakNode)
		{
			foreach (IStyledChange item in ((StyleChangeItem)change).Children())
			{
				Node node = (Node)((StyleChangeItem)item).Target();
				// ImportNode brings the node into the container's document with its children; when
				// clone is set, a deep copy is imported instead of the node itself.
				container.AppendChild<Node>(container.Document.ImportNode(clone ? node.Clone(isCloneChildren: true) : node, isImportChildren: true));
			}
		}
		else
		{
			Node node2 = (Node)((StyleChangeItem)change).Target();
			container.AppendChild<Node>(container.Document.ImportNode(clone ? node2.Clone(isCloneChildren: true) : node2, isImportChildren: true));
		}
		// The tree changed, so every cached list is dropped to avoid stale reads.
		this.ResetCache();
	}

	public void InsertBefore(IStyledChange change, IStyledChange reference)
	{
		// Unlike Add, the change's target is inserted as is, with no import or cloning.
		container.InsertBefore<Node>((Node)((StyleChangeItem)change).Target(), (Node)((StyleChangeItem)reference).Target());
		this.ResetCache();
	}

	private void ResetCache()
	{
		items = null;
		deepChanges = null;
		directChanges = null;
		fieldChanges = null;
	}

	private List<DocumentNodeItem> CreateItems()
	{
		List<DocumentNodeItem> list = new List<DocumentNodeItem>();
		foreach (Node item in container)
		{
			list.Add(new DocumentNodeItem(item));
		}
		return list;
	}

	private List<IStyledChange> CollectChanges(NodeType nodeType, bool isDeep)
	{
		List<IStyledChange> list = new List<IStyledChange>();
		NodeCollection childNodes = container.GetChildNodes(nodeType, isDeep);
		for (int i = 0; i < childNodes.Count; i++)
		{
			// The checks short-circuit: a skipped header/footer adds nothing, and the first Try
			// method that recognises the type adds its wrapper and ends the step.
			if (!IsComparable(childNodes[i]) || TryAddStructural(childNodes[i], list) || TryAddContainer(childNodes[i], list) || TryAddField(childNodes[i], list))
			{
				continue;
			}
			if (childNodes[i].NodeType.Equals(NodeType.Cell))
			{
				list.Add(new ComparisonCell((Cell)childNodes[i]));
			}
			else
			{
				AddOther(childNodes[i], list);
			}
		}
		return list;
	}

	private static bool TryAddStructural(Node node, ICollection<IStyledChange> changes)
	{
		if (node.NodeType.Equals(NodeType.Paragraph))
		{
			changes.Add(new ParagraphComparisonItem2((Paragraph)node));
			return true;
		}
		if (node.NodeType.Equals(NodeType.Row))
		{
			changes.Add(new RowWrapper((Row)node));
			return true;
		}
		if (node.NodeType.Equals(NodeType.Section))
		{
			changes.Add(new SectionWrapper((Section)node));
			return true;
		}
		if (node.NodeType.Equals(NodeType.Table))
		{
			changes.Add(new WordTableWrapper((Table)node));
			return true;
		}
		return false;
	}

	private static bool TryAddContainer(Node node, ICollection<IStyledChange> changes)
	{
		switch (node.NodeType)
		{
		default:
			return false;
		case NodeType.Body:
			changes.Add(new CompositeNode3((Body)node));
			return true;
		case NodeType.HeaderFooter:
			changes.Add(new HeaderFooterWrapper((HeaderFooter)node));
			return true;
		case NodeType.Shape:
			changes.Add(new DrawingNode((Shape)node));
			return true;
		case NodeType.Run:
			changes.Add(new TextItem((Run)node));
			return true;
		}
	}

	private static bool TryAddField(Node node, ICollection<IStyledChange> changes)
	{
		switch (node.NodeType)
		{
		default:
			// OfficeMath is the only default case that falls through to the SelectorList wrapper
			// below.
			if (node.NodeType != NodeType.OfficeMath)
			{
				return false;
			}
			break;
		case NodeType.FieldStart:
			changes.Add(new FieldStartItem((FieldStart)node));
			return true;
		case NodeType.FieldEnd:
			changes.Add(new FieldEndItem((FieldEnd)node));
			return true;
		case NodeType.FieldSeparator:
			changes.Add(new FieldSeparatorNode((FieldSeparator)node));
			return true;
		}
		changes.Add(new SelectorList((OfficeMath)node));
		return true;
	}

	private static void AddOther(Node node, ICollection<IStyledChange> changes)
	{
		switch (node.NodeType)
		{
		// Bookmark starts and ends named "_GoBack" are left out; every other bookmark is wrapped
		// as a plain DocumentNodeItem.
		case NodeType.BookmarkStart:
		{
			BookmarkStart bookmarkStart = (BookmarkStart)node;
			if (!(bookmarkStart.Name == "_GoBack"))
			{
				changes.Add(new DocumentNodeItem(bookmarkStart));
			}
			break;
		}
		case NodeType.BookmarkEnd:
		{
			BookmarkEnd bookmarkEnd = (BookmarkEnd)node;
			if (!(bookmarkEnd.Name == "_GoBack"))
			{
				changes.Add(new DocumentNodeItem(bookmarkEnd));
			}
			break;
		}
		case NodeType.GroupShape:
			changes.Add(new GroupShapeItem((GroupShape)node));
			break;
		case NodeType.Comment:
			changes.Add(new CommentWrapper((Comment)node));
			break;
		case NodeType.FormField:
			changes.Add(new FormFieldModel((FormField)node));
			break;
		case NodeType.StructuredDocumentTag:
			changes.Add(new ContentControl((StructuredDocumentTag)node));
			break;
		case NodeType.CommentRangeStart:
			changes.Add(new CommentStartNode((CommentRangeStart)node));
			break;
		case NodeType.CommentRangeEnd:
			changes.Add(new CommentRangeEndWrapper((CommentRangeEnd)node));
			break;
		}
	}

	private static bool IsComparable(Node node)
	{
		// A header/footer whose only direct child is a paragraph with no runs is excluded. For
		// example, one paragraph with 0 runs returns false, while two paragraphs, or one paragraph
		// with a run, return true.
		if (node is HeaderFooter && ((CompositeNode)node).GetChildNodes(NodeType.Any, false).Count == 1)
		{
			Paragraph paragraph = ((CompositeNode)node).FirstChild as Paragraph;
			if (paragraph != null && paragraph.Runs.Count == 0)
			{
				return false;
			}
		}
		return true;
	}
}
