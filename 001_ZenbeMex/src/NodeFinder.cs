/*
 * Finds move markers and field nodes inside a node tree by visiting it. Each static finder builds
 * a NodeFinder set up for one search: a marker by id, a marker by name and start-or-end kind, or a
 * field by id. It passes the finder to Accept and reads back the match recorded when the visitor
 * returned Stop. Marker searches ignore field callbacks and field searches ignore marker
 * callbacks, so one instance finds only one kind of node.
 */
using System;
using System.Diagnostics;
using ZenbeMex;

internal sealed class NodeFinder : DocumentVisitor
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly string name;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int id;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly bool findBookmark;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly bool matchByName;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly ChangeKind kind;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private MoveMarkerBase foundBookmark;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private NodeBase4 foundField;

	/// <summary>
	/// Id search: the empty name and Start kind are never compared, because matchByName is false.
	/// </summary>
	private NodeFinder(int id, bool findBookmark)
		: this(id, findBookmark, string.Empty, false, ChangeKind.Start)
	{
	}

	/// <summary>
	/// Name search: the id of -1 is never compared.
	/// </summary>
	private NodeFinder(string name, bool findBookmark, ChangeKind kind)
		: this(-1, findBookmark, name, true, kind)
	{
	}

	private NodeFinder(int id, bool findBookmark, string name, bool matchByName, ChangeKind kind)
	{
		this.id = id;
		this.findBookmark = findBookmark;
		this.name = name;
		this.matchByName = matchByName;
		this.kind = kind;
	}

	internal static StructureRange CreateNodeMatcher(Node node, bool flag)
	{
		return new StructureRange(node, flag);
	}

	/// <summary>
	/// For a composite node, looks for a MoveToRangeStart or MoveFromRangeStart child. That child
	/// is returned only if a field with its id exists in the document and does not precede the
	/// node; otherwise the result is null. Non-composite nodes, and composite ones without such a
	/// child, fall back to the previous node of that type in the document.
	/// </summary>
	internal static MoveMarkerBase FindBookmarkBoundary(Node node, bool isMoveTo)
	{
		NodeType nodeType = (isMoveTo ? NodeType.MoveToRangeStart : NodeType.MoveFromRangeStart);
		if (node.IsComposite)
		{
			MoveMarkerBase marker = (MoveMarkerBase)((CompositeNode)node).GetChild(nodeType, -1, true);
			if (marker != null)
			{
				Node field = FindFieldByIndex(node.Document, marker.GetId());
				if (field == null || field.Precedes(node))
				{
					return null;
				}
				return marker;
			}
		}
		return (MoveMarkerBase)node.FindPrevious(node.Document, nodeType);
	}

	/// <summary>
	/// Start and end markers both match, so the first marker visited with this id is returned.
	/// </summary>
	internal static MoveMarkerBase FindBookmarkById(Node node, int id)
	{
		NodeFinder finder = new NodeFinder(id, true);
		node.Accept(finder);
		return finder.foundBookmark;
	}

	internal static MoveMarkerBase FindBookmarkByName(Node node, string name, ChangeKind kind)
	{
		NodeFinder finder = new NodeFinder(name, true, kind);
		node.Accept(finder);
		return finder.foundBookmark;
	}

	internal static NodeBase4 FindFieldByIndex(Node node, int id)
	{
		if (node == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2076995384));
		}
		NodeFinder finder = new NodeFinder(id, false);
		node.Accept(finder);
		return finder.foundField;
	}

	internal override VisitorAction VisitBookmarkStart(MoveMarkerBase marker)
	{
		return VisitBookmark(marker, ChangeKind.Start);
	}

	internal override VisitorAction VisitFieldStart(NodeBase4 field)
	{
		return VisitField(field);
	}

	internal override VisitorAction VisitBookmarkEnd(MoveMarkerBase marker)
	{
		return VisitBookmark(marker, ChangeKind.End);
	}

	internal override VisitorAction VisitFieldEnd(NodeBase4 field)
	{
		return VisitField(field);
	}

	private VisitorAction VisitBookmark(MoveMarkerBase marker, ChangeKind markerKind)
	{
		if (!findBookmark)
		{
			return VisitorAction.Continue;
		}
		if (matchByName)
		{
			// Name searches also require the requested start or end kind.
			if (kind == markerKind && name == marker.GetName())
			{
				foundBookmark = marker;
				return VisitorAction.Stop;
			}
		}
		else if (id == marker.GetId())
		{
			foundBookmark = marker;
			return VisitorAction.Stop;
		}
		return VisitorAction.Continue;
	}

	private VisitorAction VisitField(NodeBase4 field)
	{
		if (findBookmark)
		{
			return VisitorAction.Continue;
		}
		// Start and end callbacks both compare the id, so the first field node visited with a
		// matching id is returned.
		if (id != field.GetId())
		{
			return VisitorAction.Continue;
		}
		foundField = field;
		return VisitorAction.Stop;
	}
}
