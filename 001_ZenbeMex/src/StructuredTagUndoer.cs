/*
 * Emits and removes boundary markers for the structured document tags that enclose a layout node,
 * so the builder's output opens and closes those tags in step with layout. The Remove/Reinsert
 * pairs push one marker per enclosing tag, outermost first, and later pop the same number. Markers
 * pushed by RestoreTagsInDocument and RemoveNestedTag are counted in pendingCount, so that
 * FlushPending and RestoreTagsIfNeeded pop exactly those. Every push or pop first calls
 * output.apwh().
 */
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Markup;
using ZenbeMex.XAttr;

internal sealed class StructuredTagUndoer
{
	[xzi]
	private readonly qbj builder;

	private readonly NodeVisitorBase2 output;

	/// <summary>
	/// Pending markers not yet popped. Only PopPendingMarkers lowers it, and only when every
	/// requested pop found a CompositeNode6 on top.
	/// </summary>
	private int pendingCount;

	internal StructuredTagUndoer(qbj builder, NodeVisitorBase2 output)
	{
		this.builder = builder;
		this.output = output;
	}

	/// <summary>
	/// Runs only when fbnk() reports dicq() and not dics(). Scans forward from bdbp(): an End
	/// marker is pushed on markupStack, a later marker of another kind cancels one of them, and
	/// markers with nothing to cancel are queued to emit. Example: End A, Start B, Start C makes B
	/// cancel A and queues only C.
	/// </summary>
	internal void RestoreTagsInDocument(RowLayout2 node)
	{
		if (node.fbnk().dics() || !node.fbnk().dicq())
		{
			return;
		}
		Stack<SdtWrapper> markupStack = new Stack<SdtWrapper>();
		Stack<SdtWrapper> sdtsToEmit = new Stack<SdtWrapper>();
		// Stops at the first node whose bjur() differs from the start node's and for which farr()
		// is true.
		for (LayoutNode11 curr = node.fbnk().bdbp().fart(); curr != null; curr = curr.fart())
		{
			if (curr.bjur() != node.fbnk().bjur() && curr.farr())
			{
				break;
			}
			SdtWrapper sdt = curr as SdtWrapper;
			if (sdt != null)
			{
				if (sdt.GetKind() == CommentMarkerKind.End)
				{
					markupStack.Push(sdt);
				}
				else if (markupStack.Count > 0)
				{
					markupStack.Pop();
				}
				else
				{
					sdtsToEmit.Push(sdt);
				}
			}
		}
		// Emits in reverse scan order, so the last unmatched tag found gets the first pending
		// marker.
		while (sdtsToEmit.Count > 0)
		{
			StructuredDocumentTag structuredDocumentTag1 = sdtsToEmit.Pop().GetSdt();
			this.PushPendingMarker(structuredDocumentTag1);
		}
	}

	/// <summary>
	/// Pops all pending markers, but only when fbnk() reports dicr() and not dict().
	/// </summary>
	internal void RestoreTagsIfNeeded(RowLayout2 node)
	{
		if (node.fbnk().dict() || !node.fbnk().dicr())
		{
			return;
		}
		this.FlushPending();
	}

	internal void FlushPending()
	{
		if (this.pendingCount > 0)
		{
			this.PopPendingMarkers(this.pendingCount);
		}
	}

	/// <summary>
	/// Each Remove call here must be matched by its Reinsert on the same node, because the pop
	/// count comes from a fresh call to GetStructuredTagsOf.
	/// </summary>
	internal void RemoveForEdit(ParagraphLayout node)
	{
		this.PushMarkers(StructuredTagUndoer.GetStructuredTagsOf(node.GetContainer()));
	}

	internal void ReinsertForEdit(ParagraphLayout node)
	{
		this.PopMarkers(StructuredTagUndoer.GetStructuredTagsOf(node.GetContainer()));
	}

	internal void RemoveForRange(CellLayout node)
	{
		this.PushMarkers(StructuredTagUndoer.GetStructuredTagsOf(node.GetCellData().bjur()));
	}

	internal void ReinsertForRange(CellLayout node)
	{
		this.PopMarkers(StructuredTagUndoer.GetStructuredTagsOf(node.GetCellData().bjur()));
	}

	internal void RemoveForSelection(GroupNode2 node)
	{
		this.PushMarkers(StructuredTagUndoer.GetStructuredTagsOf(node.Element().bjur()));
	}

	internal void ReinsertForSelection(GroupNode2 node)
	{
		this.PopMarkers(StructuredTagUndoer.GetStructuredTagsOf(node.Element().bjur()));
	}

	internal void RemoveForField(PageMargins node)
	{
		this.PushMarkers(StructuredTagUndoer.GetStructuredTagsOf(node.akyl().baid().acte()));
	}

	internal void ReinsertForField(PageMargins node)
	{
		this.PopMarkers(StructuredTagUndoer.GetStructuredTagsOf(node.akyl().baid().acte()));
	}

	/// <summary>
	/// A Start marker pushes a pending marker for its tag. Any other kind pops one pending marker,
	/// and only for inline-level tags while one is pending.
	/// </summary>
	internal void RemoveNestedTag(dqn node)
	{
		SdtWrapper inlineSdtStart = node.ajlu() as SdtWrapper;
		if (inlineSdtStart.GetKind() == CommentMarkerKind.Start)
		{
			StructuredDocumentTag structuredDocumentTag = inlineSdtStart.GetSdt();
			this.PushPendingMarker(structuredDocumentTag);
			return;
		}
		if (inlineSdtStart.GetSdt().Level != MarkupLevel.Inline || this.pendingCount == 0)
		{
			return;
		}
		this.PopPendingMarkers(1);
	}

	/// <summary>
	/// Wraps the node in a CompositeNode6 flagged as a boundary marker and hands it to the builder
	/// through dnwr().cdyc.
	/// </summary>
	private void PushMarker(Node node)
	{
		this.output.apwh();
		CompositeNode6 nodeBoundaryMarker = new CompositeNode6(NodeFlags.BoundaryMarker);
		nodeBoundaryMarker.ecwb(node);
		this.builder.dnwr().cdyc(nodeBoundaryMarker);
	}

	private void PushPendingMarker(Node node)
	{
		this.PushMarker(node);
		this.pendingCount++;
	}

	private void PushMarkers(IList<Node> ancestorsStack)
	{
		if (ancestorsStack == null)
		{
			return;
		}
		for (int i = ancestorsStack.Count - 1; i >= 0; i--)
		{
			this.PushMarker(ancestorsStack[i]);
		}
	}

	private void PopMarkers(IList<Node> ancestorsStack)
	{
		if (ancestorsStack != null)
		{
			this.PopNodes(ancestorsStack.Count);
		}
	}

	/// <summary>
	/// Calls cdyc() the given number of times and does not check what is on top, unlike
	/// TryPopMarkers.
	/// </summary>
	private void PopNodes(int aNodesNeeded)
	{
		this.output.apwh();
		for (int i = 0; i < aNodesNeeded; i++)
		{
			this.builder.dnwr().cdyc();
		}
	}

	/// <summary>
	/// Returns false at the first top node that is not exactly a CompositeNode6; pops made before
	/// that stay done.
	/// </summary>
	private bool TryPopMarkers(int aNodesNeeded)
	{
		this.output.apwh();
		for (int i = 0; i < aNodesNeeded; i++)
		{
			if (this.builder.dnwr().cdye().GetType() != typeof(CompositeNode6))
			{
				return false;
			}
			this.builder.dnwr().cdyc();
		}
		return true;
	}

	private void PopPendingMarkers(int aNodesEmitted)
	{
		if (this.TryPopMarkers(aNodesEmitted))
		{
			this.pendingCount -= aNodesEmitted;
		}
	}

	/// <summary>
	/// Finds the paragraph behind the context and lifts it to the enclosing row, table or cell when
	/// the context is one of those. Then collects the chain of directly nested
	/// StructuredDocumentTag parents, innermost first. Returns null when there is no paragraph or
	/// no such parent, and callers treat null as nothing to push or pop. A missing row, table or
	/// cell ancestor throws.
	/// </summary>
	internal static IList<Node> GetStructuredTagsOf(DocumentNode shapeLikeContext)
	{
		ParagraphFormatter unit = StructuredTagUndoer.GetParagraphFormatter(shapeLikeContext);
		if (unit == null)
		{
			return null;
		}
		Node recieverNode = unit.GetParagraph();
		if (recieverNode == null)
		{
			return null;
		}
		NodeOwnerKind shapeLikeContextType = shapeLikeContext.acsd();
		if (shapeLikeContextType == NodeOwnerKind.Row)
		{
			recieverNode = recieverNode.GetAncestor(NodeType.Row);
		}
		else if (shapeLikeContextType == NodeOwnerKind.Table)
		{
			recieverNode = recieverNode.GetAncestor(NodeType.Table);
		}
		else if (shapeLikeContextType == NodeOwnerKind.Cell)
		{
			recieverNode = recieverNode.GetAncestor(NodeType.Cell);
		}
		if (recieverNode == null)
		{
			throw new System.Exception(StringTable.cgza(1247151591));
		}
		List<Node> ancestorsStack = new List<Node>();
		// Stops at the first parent that is not a StructuredDocumentTag, so tags above a non-tag
		// node are not collected.
		for (Node node = recieverNode.ParentNode as StructuredDocumentTag; node != null; node = node.ParentNode as StructuredDocumentTag)
		{
			ancestorsStack.Add(node);
		}
		if (ancestorsStack.Count <= 0)
		{
			return null;
		}
		return ancestorsStack;
	}

	/// <summary>
	/// For table, row, cell and paragraph contexts, climbs through ebrj() to a paragraph context
	/// and returns its formatter; other kinds give null.
	/// </summary>
	private static ParagraphFormatter GetParagraphFormatter(DocumentNode shapeLikeContext)
	{
		switch (shapeLikeContext.acsd())
		{
			case NodeOwnerKind.Table:
			case NodeOwnerKind.Row:
			case NodeOwnerKind.Cell:
			case NodeOwnerKind.Paragraph:
			{
				while (shapeLikeContext.acsd() != NodeOwnerKind.Paragraph)
				{
					shapeLikeContext = ((sue)shapeLikeContext).ebrj();
				}
				return (ParagraphFormatter)((ContainerNode4)shapeLikeContext).dngd();
			}
		}
		return null;
	}
}
