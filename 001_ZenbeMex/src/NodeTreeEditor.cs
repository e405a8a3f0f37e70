/*
 * Inserts and removes nodes in a node tree through one cursor taken from the context, and records
 * the affected span in rangeStart, rangeEnd and changeCount. SpliceNode links the partners of
 * bookmarks, field characters and SDT wrappers, sets the parent, inserts through the cursor and
 * widens the span. ApplyNode runs a node through MergeWithNext and aqhz, acts on it via the cursor
 * and moves the span bounds in TrackRemoved. Commit recomputes hidden flags over the span, relinks
 * marker parents, passes the span to a tgv writer and clears all tracked state. Every method
 * shares and repositions the same cursor, so no call can assume where an earlier one left it.
 */
using System.Collections.Generic;
using System.Diagnostics;

using ZenbeMex;
using ZenbeMex.Markup;

internal sealed class NodeTreeEditor
{
	private readonly DocumentContext2 context;

	/// <summary>
	/// Start and Separator field characters wait here for their End in LinkFieldChars; ResetState
	/// empties it.
	/// </summary>
	private readonly Stack<FieldCharElement> fieldCharStack = new Stack<FieldCharElement>();

	/// <summary>
	/// Built lazily by GetSdtPairs from a full scan of the context; null until first needed and
	/// again after ResetState.
	/// </summary>
	private Dictionary<IStructuredDocumentTag, TagPair<SdtWrapper, SdtWrapper>> sdtPairs;

	/// <summary>
	/// Bounds of the changed span; a null bound means the span is open on that side, and
	/// GetRangeBounds then uses the cursor's node from bqae.
	/// </summary>
	private LayoutNode11 rangeStart;

	private LayoutNode11 rangeEnd;

	/// <summary>
	/// Edits tracked since the last reset; while it is zero, the next edit sets both bounds afresh
	/// instead of widening them.
	/// </summary>
	private int changeCount;

	/// <summary>
	/// Shared by every method; nearly each one moves it, and walks that must not disturb it use a
	/// copy from bqan().
	/// </summary>
	private readonly NodeCursor2 cursor;

	/// <summary>
	/// Set once any SdtWrapper or FieldCharElement passes through; it gates RelinkMarkers and
	/// configures the FieldStateTracker.
	/// </summary>
	private bool hasMarkers;

	internal NodeTreeEditor(DocumentContext2 context)
	{
		this.context = context;
		cursor = this.context.cxiv().bqan();
	}

	/// <summary>
	/// Registers the node's partners before the cursor insert, and parents it relative to previous;
	/// a null previous inserts through bqae/bpzz/bqad instead of after a known node.
	/// </summary>
	internal void SpliceNode(LayoutNode11 previous, LayoutNode11 node)
	{
		MarkStructural(node);
		node.azwj(context);
		LinkBookmark(node);
		LinkFieldChars(node);
		LinkSdt(node);
		SetParentOf(previous, node);
		if (previous == null)
		{
			cursor.bqae();
			cursor.bpzz(node);
			cursor.bqad();
		}
		else
		{
			cursor.bpzy(previous);
			cursor.bqab(node);
			cursor.bqac();
		}
		// RelinkRange puts the cursor on the pair's start and walks it, so it must run after the
		// insert and after the span update.
		TrackInserted(previous, node);
		RelinkRange(node);
	}

	private void MarkStructural(LayoutNode11 node)
	{
		if (node is SdtWrapper || node is FieldCharElement)
		{
			hasMarkers = true;
		}
	}

	/// <summary>
	/// azwn(1) is paired with azww in finally, so the context is restored even if the removal
	/// throws.
	/// </summary>
	internal void ApplyNode(LayoutNode11 node)
	{
		MarkStructural(node);
		try
		{
			context.azwn(1);
			if (NodeTypes.adzm(node.fkvs))
			{
				MergeWithNext((ParagraphFormatter)node);
			}
			node.aqhz();
			cursor.bpzy(node);
			cursor.bqam();
			TrackRemoved(node);
		}
		finally
		{
			context.azww();
		}
	}

	/// <summary>
	/// Reassigns every visible node's parent to the innermost open marker pair, scanning from the
	/// first node with a copy of the cursor.
	/// </summary>
	private void RelinkMarkers()
	{
		if (!hasMarkers)
		{
			return;
		}
		NodeCursor2 walker = cursor.bqan();
		List<LayoutNode11> openMarkers = new List<LayoutNode11>();
		// The null seed is never removed, so nodes outside every pair get a null parent.
		openMarkers.Add(null);
		walker.bpzy();
		while (walker.bqac())
		{
			LayoutNode11 node = (LayoutNode11)walker.bpzz();
			if (!node.faro())
			{
				NoteLayoutBase marker = (node is FieldCharElement || node is SdtWrapper) ? (NoteLayoutBase)node : null;
				// An End drops its partner by value rather than popping, so crossing pairs work:
				// after Start A, Start B, End A the list is [null, B] and the next node gets B.
				if (marker != null && marker.akap() == CommentMarkerKind.End && marker.altj() != null)
				{
					openMarkers.Remove(marker.altj());
				}
				node.fare(openMarkers[openMarkers.Count - 1]);
				if (marker != null && marker.akap() == CommentMarkerKind.Start && marker.altj() != null)
				{
					openMarkers.Add(node);
				}
			}
		}
	}

	/// <summary>
	/// Visibility must be recomputed before RelinkMarkers, which skips nodes that faro reports as
	/// hidden.
	/// </summary>
	internal void Commit()
	{
		UpdateVisibility();
		ResetHiddenNodes();
		RelinkMarkers();
		if (SkipCommit())
		{
			return;
		}
		try
		{
			GetRangeBounds(out ContainerNode4 container, out LayoutNode11 endContainer);
			tgv writer = new tgv(container, endContainer);
			// Each node from the cursor goes to the writer, stepping with bqad, until rangeStart
			// is written or the cursor cannot move; the cursor is put back on the node if the
			// writer moved it.
			while (true)
			{
				LayoutNode11 node = (LayoutNode11)cursor.bpzz();
				writer.eeqw(node);
				if (node == rangeStart)
				{
					break;
				}
				if (node != cursor.bpzz())
				{
					cursor.bpzy(node);
				}
				if (!cursor.bqad())
				{
					break;
				}
			}
			// The writer then receives the container (fary) of the node at rangeEnd.
			cursor.bpzy(rangeEnd);
			LayoutNode11 last = (LayoutNode11)cursor.bpzz();
			writer.eeqw(last.fary());
		}
		finally
		{
			ResetState();
		}
	}

	internal static bool IsInOrder(LayoutNode11 first, LayoutNode11 second)
	{
		return NodeCursor2.bpzy(first, second);
	}

	/// <summary>
	/// Replaces any span bound that is no longer attached (fars false) with a nearby attached node.
	/// </summary>
	internal void Refresh()
	{
		if (!rangeStart.fars())
		{
			rangeStart = SkipDetached(rangeStart);
		}
		if (!rangeEnd.fars())
		{
			rangeEnd = SkipDetached(rangeEnd);
		}
	}

	private bool IsAfterEnd(LayoutNode11 node)
	{
		if (!rangeEnd.fars())
		{
			rangeEnd = SkipDetached(rangeEnd);
		}
		return IsInOrder(rangeEnd, node);
	}

	private bool IsBeforeStart(LayoutNode11 node)
	{
		if (!rangeStart.fars())
		{
			rangeStart = SkipDetached(rangeStart);
		}
		return IsInOrder(node, rangeStart);
	}

	/// <summary>
	/// Follows fart() while dicn() is non-null, stopping at the first attached node; if none is
	/// found it returns the last node reached, which may still be detached.
	/// </summary>
	private static LayoutNode11 SkipDetached(LayoutNode11 node)
	{
		if (!node.fars())
		{
			for (; node.dicn() != null; node = node.fart())
			{
				if (node.fars())
				{
					break;
				}
			}
		}
		return node;
	}

	/// <summary>
	/// Widens the span to cover start and end; on the first change it simply takes both.
	/// </summary>
	private void ExtendRange(LayoutNode11 start, LayoutNode11 end)
	{
		if (changeCount == 0)
		{
			rangeStart = start;
			rangeEnd = end;
		}
		else
		{
			// A null argument clears the bound, and a bound that is already null stays null until
			// ResetState.
			if (start == null)
			{
				rangeStart = null;
			}
			else if (rangeStart != null && IsBeforeStart(start))
			{
				rangeStart = start;
			}
			if (end == null)
			{
				rangeEnd = null;
			}
			else if (rangeEnd != null && IsAfterEnd(end))
			{
				rangeEnd = end;
			}
		}
		changeCount++;
	}

	/// <summary>
	/// From rangeStart, runs aqhz on every node where farr and faro both hold. After rangeEnd it
	/// keeps going through hidden nodes and stops after the first node that was not hidden.
	/// </summary>
	private void ResetHiddenNodes()
	{
		PositionCursor(rangeStart, true);
		bool passedEnd = false;
		while (!cursor.bqah())
		{
			LayoutNode11 node = (LayoutNode11)cursor.bpzz();
			passedEnd |= node == rangeEnd;
			bool wasHidden = node.faro();
			if (node.farr() && node.faro())
			{
				node.aqhz();
			}
			cursor.bqac();
			if (passedEnd && !wasHidden)
			{
				break;
			}
		}
	}

	/// <summary>
	/// Walks from rangeStart to rangeEnd and recomputes each node's farp mark and cciu flag, using
	/// the tracker's field state. Paragraphs and list items are finished after the walk, once their
	/// successors are known.
	/// </summary>
	private void UpdateVisibility()
	{
		FieldStateTracker tracker = new FieldStateTracker(!hasMarkers);
		System.Collections.Generic.List<IVersionedValue> listItems = new System.Collections.Generic.List<IVersionedValue>();
		PositionCursor(rangeStart, true);
		ParagraphFormatter lastParagraph = null;
		bool lastMarked = false;
		LayoutNode11 previousNode = null;
		while (!cursor.bqai())
		{
			LayoutNode11 node = (LayoutNode11)cursor.bpzz();
			bool hiddenByFormat = node.fati();
			// Revision hiding applies only when the context's bjus().aspp() is false.
			bool hiddenByRevision = !context.bjus().aspp() && node.fasd().drzt();
			bool hidden = hiddenByFormat | hiddenByRevision;
			bool isRangeEnd = rangeEnd == cursor.bpzz();
			tracker.Track(node);
			if (node is NoteLayoutBase)
			{
				if (node is CellNode3 || node is FootnoteItem)
				{
					hidden |= tracker.IsBefore();
					if (node is CellNode3)
					{
						node.farp(hidden);
					}
					else
					{
						node.cciu(hidden);
					}
				}
				else if (node is FormFieldElement)
				{
					node.farp(hidden || tracker.IsAfter());
				}
				else if (node is FieldCharElement)
				{
					// A Start takes the tracker's state, and other field chars copy the hidden
					// state of bvkb(). The cciu flag is set for format-hidden nodes, for
					// Separators and whenever ShouldSkip is false.
					node.farp((node.akap() == CommentMarkerKind.Start) ? tracker.IsBefore() : ((FieldCharElement)node).bvkb().faro());
					node.cciu(hiddenByFormat || (node.akap() == CommentMarkerKind.Separator || !FieldStateTracker.ShouldSkip()));
				}
				else if (node is SdtWrapper)
				{
					node.farp((node.akap() == CommentMarkerKind.Start) ? tracker.IsBefore() : node.altj().faro());
				}
				else if (node is ListParagraphBuilder)
				{
					// Looks past bookmarks at the next node; if its fkvs code is 21788, this node
					// is queued for UpdateListItems.
					NodeCursor2 lookAhead = cursor.bqan();
					while (lookAhead.bqac())
					{
						LayoutNode11 next = (LayoutNode11)lookAhead.bpzz();
						if (next is BookmarkElement2)
						{
							continue;
						}
						if (next.fkvs == 21788)
						{
							listItems.Add(cursor.bpzz());
						}
						break;
					}
				}
				else
				{
					node.farp(false);
					if (hidden)
					{
						node.cciu(true);
					}
				}
			}
			else if (NodeTypes.adzq(node.fkvs))
			{
				bool emptyTextbox = node.fkvs == 25604 && ((TextboxNode)node).GetNodeAdapter().bmrt();
				node.farp(emptyTextbox | hidden || tracker.IsBefore());
			}
			else
			{
				bool marked = tracker.IsBefore();
				// The paragraph branch covers code 21537 and adzn codes, except in footnote and
				// endnote stories.
				if (node.fkvs == 21537 || (NodeTypes.adzn(node.fkvs) && context.ydm() != StoryType.Footnotes && context.ydm() != StoryType.Endnotes))
				{
					ParagraphFormatter paragraph = (ParagraphFormatter)node;
					// The previous paragraph is finished only now, because its rules need this
					// paragraph as the next one.
					UpdateHiddenParagraph(lastParagraph, paragraph);
					UpdateHiddenBeforeTable(lastMarked, lastParagraph, paragraph);
					// A paragraph unhidden by HideInCell leaves hidden false, so it gets neither
					// mark.
					hidden &= !HideInCell(paragraph);
					lastParagraph = paragraph;
					lastMarked = tracker.IsBefore();
					// A hidden paragraph that is not already marked, not at a note start and
					// without a visible predecessor gets marked.
					if (hidden && !marked && !IsAtNoteStart() && !HasVisiblePredecessor(previousNode, lastParagraph))
					{
						marked = true;
						// When its farn is below that of the next non-note node, the mark instead
						// follows adzp of the first node bqad reaches that is neither hidden nor
						// akao.
						if (paragraph.farn() < GetNextLevel(paragraph))
						{
							NodeCursor2 lookBack = cursor.bqan();
							while (lookBack.bqad())
							{
								LayoutNode11 before = (LayoutNode11)lookBack.bpzz();
								if (!before.faro() && !before.akao())
								{
									marked = NodeTypes.adzp(before.fkvs);
									break;
								}
							}
						}
					}
				}
				node.farp(marked);
				if (!marked && hidden)
				{
					node.cciu(true);
				}
			}
			// The rangeEnd node is processed before the loop stops.
			if (isRangeEnd)
			{
				break;
			}
			previousNode = node;
			cursor.bqac();
		}
		// The final paragraph has no successor from the walk, so null makes UpdateHiddenParagraph
		// search forward itself.
		UpdateListItems(listItems);
		UpdateHiddenParagraph(lastParagraph, null);
		UpdateHiddenBeforeTable(lastMarked, lastParagraph, null);
	}

	/// <summary>
	/// Only for adzn-styled paragraphs: skips bookmarks and list builders before previous, then
	/// requires an adzt node that is neither akao nor hidden.
	/// </summary>
	private bool HasVisiblePredecessor(LayoutNode11 previous, ParagraphFormatter paragraph)
	{
		if (!NodeTypes.adzn(paragraph.StyleCode))
		{
			return false;
		}
		if (previous == null)
		{
			return false;
		}
		if (IsTransparent(previous))
		{
			NodeCursor2 walker = cursor.bqan();
			walker.bpzy(previous);
			while (walker.bqad())
			{
				previous = (LayoutNode11)walker.bpzz();
				if (!IsTransparent(previous))
				{
					break;
				}
			}
		}
		return NodeTypes.adzt(previous.fkvs) && !previous.akao() && !previous.faro();
	}

	private static bool IsTransparent(LayoutNode11 node)
	{
		return node is BookmarkElement2 || node is ListParagraphBuilder;
	}

	/// <summary>
	/// Returns the farn of the first non-note node bqac reaches after node, or 0 if there is none.
	/// </summary>
	private int GetNextLevel(LayoutNode11 node)
	{
		NodeCursor2 walker = cursor.bqan();
		walker.bpzy(node);
		while (walker.bqac())
		{
			LayoutNode11 next = walker.bpzz() as LayoutNode11;
			if (!(next is NoteLayoutBase))
			{
				return next.farn();
			}
		}
		return 0;
	}

	/// <summary>
	/// Acts only on a marked, drzt paragraph with frame 0 and no Table ancestor. If the following
	/// paragraph's format reports bhys, the mark is replaced by SetFlag(true).
	/// </summary>
	private static void UpdateHiddenParagraph(ParagraphFormatter paragraph, ParagraphFormatter next)
	{
		if (paragraph == null || !paragraph.faro() || !paragraph.fasd().drzt() || paragraph.GetSectionFormat().GetFrame() != 0 || paragraph.GetParagraph().fhfz(NodeType.Table) != null)
		{
			return;
		}
		// The search takes the first adzt node whose frame is 0 or which is not drzt, skipping the
		// others.
		if (next == null)
		{
			NodeCursor2 walker = paragraph.azwk().cxiv().bqan();
			walker.bpzy(paragraph);
			while (walker.bqac())
			{
				LayoutNode11 node = (LayoutNode11)walker.bpzz();
				if (NodeTypes.adzt(node.fkvs))
				{
					next = (ParagraphFormatter)node;
					if (next.GetSectionFormat().GetFrame() == 0 || !next.fasd().drzt())
					{
						break;
					}
					next = null;
				}
			}
		}
		if (next != null && next.GetSectionFormat().bhys())
		{
			paragraph.farp(false);
			paragraph.SetFlag(true);
		}
	}

	/// <summary>
	/// A marked drzt paragraph is released when the next paragraph is shaded (cbtd), or when its
	/// fhgb() is a Table and it was not marked by the tracker. With frame 0 it is fully unhidden,
	/// otherwise only flagged.
	/// </summary>
	private void UpdateHiddenBeforeTable(bool marked, ParagraphFormatter paragraph, ParagraphFormatter next)
	{
		if (paragraph == null || !paragraph.faro() || !paragraph.fasd().drzt())
		{
			return;
		}
		bool nextShaded = next != null && next.GetSectionFormat().GetShading().cbtd();
		bool beforeTable = paragraph.GetParagraph().fhgb() is global::ZenbeMex.Tables.Table && !marked;
		if (!nextShaded && !beforeTable)
		{
			return;
		}
		if (paragraph.GetSectionFormat().GetFrame() == 0)
		{
			Unhide(paragraph);
			return;
		}
		paragraph.farp(false);
		paragraph.SetFlag(true);
	}

	/// <summary>
	/// True, after unhiding the paragraph, only when its parent is a Cell whose fizr() is not
	/// inside another Cell and reports fjda.
	/// </summary>
	private bool HideInCell(ParagraphFormatter paragraph)
	{
		if (paragraph == null)
		{
			return false;
		}
		global::ZenbeMex.Tables.Cell cell = paragraph.GetParagraph().fhfs() as global::ZenbeMex.Tables.Cell;
		if (cell == null || cell.fizr().fhfs() is global::ZenbeMex.Tables.Cell)
		{
			return false;
		}
		if (!cell.fizr().fjda())
		{
			return false;
		}
		Unhide(paragraph);
		return true;
	}

	/// <summary>
	/// Clears the mark and the flag, then writes back a copy of fasd() with both dryz and drza set
	/// to false.
	/// </summary>
	private static void Unhide(ParagraphFormatter paragraph)
	{
		paragraph.farp(false);
		paragraph.SetFlag(false);
		LayoutInfo3 info = LayoutInfo3.drza(paragraph.fasd());
		info.dryz(false);
		info.drza(false);
		paragraph.faqm(LayoutInfo3.drzb(info));
	}

	/// <summary>
	/// Each queued node starts marked. The first following node that is not hidden, not akao and
	/// not code 21788 decides: code 21537 keeps the mark, anything else clears it, and with no such
	/// node it stays marked.
	/// </summary>
	private void UpdateListItems(System.Collections.Generic.List<IVersionedValue> items)
	{
		if (items.Count == 0)
		{
			return;
		}
		NodeCursor2 walker = cursor.bqan();
		foreach (IVersionedValue item in items)
		{
			walker.bpzy(item);
			LayoutNode11 listNode = (LayoutNode11)item;
			listNode.farp(true);
			while (walker.bqac())
			{
				LayoutNode11 next = (LayoutNode11)walker.bpzz();
				if (!next.faro() && !next.akao() && next.fkvs != 21788)
				{
					if (next.fkvs == 21537)
					{
						break;
					}
					listNode.farp(false);
					break;
				}
			}
		}
	}

	private bool IsAtNoteStart()
	{
		if (cursor.bqag())
		{
			return true;
		}
		StoryType storyType = context.ydm();
		// The test relies on StoryType order: it covers every member declared from Footnotes to
		// Comments.
		if (storyType >= StoryType.Footnotes && storyType <= StoryType.Comments)
		{
			LayoutNode11 previous = (LayoutNode11)cursor.bqaa();
			if (previous is BreakNode || previous is FootnoteItem)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Positions the cursor on node, or at one end when node is null. It returns node, or the
	/// cursor's node when node is null; if positioning fails, node is first replaced through
	/// SkipDetached.
	/// </summary>
	private LayoutNode11 PositionCursor(LayoutNode11 node, bool fromStart)
	{
		if (!((node != null) ? cursor.bqaa(node) : (fromStart ? cursor.bqaf() : cursor.bqae())))
		{
			node = SkipDetached(node);
		}
		if (node != null)
		{
			return node;
		}
		return (LayoutNode11)cursor.bpzz();
	}

	/// <summary>
	/// A null rangeStart becomes the cursor's node after bqae. When no farr node is found from
	/// rangeEnd on, a trailing paragraph is ensured and the container comes from bmuy for rangeEnd,
	/// which must then be a ParagraphFormatter.
	/// </summary>
	private void GetRangeBounds(out ContainerNode4 container, out LayoutNode11 endContainer)
	{
		if (rangeStart == null)
		{
			cursor.bqae();
			rangeStart = (LayoutNode11)cursor.bpzz();
		}
		rangeEnd = PositionCursor(rangeEnd, true);
		endContainer = FindRangeEndContainer();
		if (endContainer.farr())
		{
			container = endContainer.fary();
			return;
		}
		cursor.bqaf();
		EnsureTrailingParagraph();
		container = GetContainer((ParagraphFormatter)rangeEnd);
		endContainer = null;
	}

	/// <summary>
	/// Returns rangeEnd or the first farr node after it; if the walk reaches bqah first, the last
	/// node reached is returned even though it is not farr.
	/// </summary>
	private LayoutNode11 FindRangeEndContainer()
	{
		if (rangeEnd.farr() || cursor.bqah())
		{
			return rangeEnd;
		}
		LayoutNode11 node = rangeEnd;
		NodeCursor2 walker = cursor.bqan();
		while (!node.farr() && !walker.bqah())
		{
			walker.bqac();
			node = (LayoutNode11)walker.bpzz();
		}
		return node;
	}

	/// <summary>
	/// Acts only when the cursor is at bqah and the last node is not code 21639. An adzn node in a
	/// note or note-separator story is left alone. Otherwise an existing adzm paragraph is moved
	/// after the last node, or a new one is built.
	/// </summary>
	private void EnsureTrailingParagraph()
	{
		if (!cursor.bqah())
		{
			return;
		}
		LayoutNode11 last = (LayoutNode11)cursor.bpzz();
		if (21639 == last.fkvs)
		{
			return;
		}
		if (NodeTypes.adzn(last.fkvs))
		{
			StoryType storyType = context.ydm();
			if ((storyType >= StoryType.Footnotes && storyType <= StoryType.Comments) || (storyType >= StoryType.FootnoteSeparator && storyType <= StoryType.EndnoteContinuationNotice))
			{
				return;
			}
		}
		NodeCursor2 walker = cursor.bqan();
		walker.bqaf();
		ParagraphFormatter paragraph = null;
		while (walker.bqad())
		{
			paragraph = walker.bpzz() as ParagraphFormatter;
			if (paragraph != null && NodeTypes.adzm(paragraph.StyleCode))
			{
				walker.bqam();
				SpliceNode(last, paragraph);
				return;
			}
		}
		// The new paragraph takes the store's defaults, a fixed table string and multiple line
		// spacing of 1; SpliceNode also counts it as a change.
		paragraph = new ParagraphFormatter(21639, null);
		paragraph.farg(0);
		DocumentStore store = context.acsi();
		LayoutInfo3 info = new LayoutInfo3(store.embx(), store.embw());
		info.dryz(StringTable.cgza(1247023730));
		info.dryz(0);
		paragraph.faqm(LayoutInfo3.drzb(info));
		ParagraphFormat2 format = new ParagraphFormat2(store.embx());
		format.bhyb(LineSpacingRule.Multiple);
		format.bhyj(1);
		paragraph.SetSectionFormat(ParagraphFormat2.bhye(format));
		SpliceNode(last, paragraph);
	}

	/// <summary>
	/// With nothing changed there is no write; otherwise azwn(1) is taken here and released by azww
	/// in ResetState.
	/// </summary>
	private bool SkipCommit()
	{
		if (changeCount == 0)
		{
			return true;
		}
		context.azwn(1);
		return false;
	}

	private void ResetState()
	{
		context.azww();
		changeCount = 0;
		rangeStart = null;
		rangeEnd = null;
		sdtPairs = null;
		hasMarkers = false;
		fieldCharStack.Clear();
	}

	/// <summary>
	/// The first change sets both bounds to node; a null previous makes node the start; insertion
	/// right after rangeEnd moves the end; anything else widens by position, leaving null bounds
	/// null.
	/// </summary>
	private void TrackInserted(LayoutNode11 previous, LayoutNode11 node)
	{
		if (changeCount == 0)
		{
			rangeStart = (rangeEnd = node);
		}
		else if (previous == null)
		{
			rangeStart = node;
		}
		else if (previous == rangeEnd)
		{
			rangeEnd = node;
		}
		else
		{
			if (rangeEnd != null && IsAfterEnd(node))
			{
				rangeEnd = node;
			}
			if (rangeStart != null && IsBeforeStart(node))
			{
				rangeStart = node;
			}
		}
		changeCount++;
	}

	/// <summary>
	/// Copies, via CopyFrom, from the node bqad reaches after the cursor is placed on the
	/// paragraph; that node must be a ParagraphFormatter.
	/// </summary>
	private void MergeWithNext(ParagraphFormatter paragraph)
	{
		if (NodeTypes.adzm(paragraph.StyleCode))
		{
			cursor.bpzy(paragraph);
			if (cursor.bqad())
			{
				ParagraphFormatter next = (ParagraphFormatter)cursor.bpzz();
				paragraph.CopyFrom(next);
			}
		}
	}

	private ContainerNode4 GetContainer(ParagraphFormatter paragraph)
	{
		return context.bmuy(paragraph);
	}

	/// <summary>
	/// bqaj resets everything without counting a change. With bqak the end opens to null and the
	/// start may move to the cursor's node. Otherwise the current node can become the end, and the
	/// start clears at bqag or moves to the node bqad reaches.
	/// </summary>
	private void TrackRemoved(LayoutNode11 node)
	{
		if (cursor.bqaj())
		{
			rangeStart = null;
			rangeEnd = null;
			changeCount = 0;
			hasMarkers = false;
			return;
		}
		if (cursor.bqak())
		{
			rangeEnd = null;
			if (rangeStart == node || (changeCount == 0 && cursor.bqaf()))
			{
				rangeStart = (LayoutNode11)cursor.bpzz();
			}
		}
		else
		{
			LayoutNode11 current = (LayoutNode11)cursor.bpzz();
			if (changeCount == 0 || rangeEnd == node || (rangeEnd != null && IsAfterEnd(current)))
			{
				rangeEnd = current;
			}
			if (rangeStart != null || changeCount == 0)
			{
				if (cursor.bqag())
				{
					rangeStart = null;
				}
				else if (changeCount == 0 || rangeStart == node || IsBeforeStart(current))
				{
					cursor.bqad();
					rangeStart = (LayoutNode11)cursor.bpzz();
				}
			}
		}
		changeCount++;
	}

	/// <summary>
	/// Unwraps nested BlockRange contexts through bbsz().azwk() before testing for a header or
	/// footer story.
	/// </summary>
	private static bool IsInHeaderFooter(DocumentContext2 context)
	{
		while (context is BlockRange)
		{
			context = ((BlockRange)context).bbsz().azwk();
		}
		return context is HeaderFooterStory;
	}

	/// <summary>
	/// The first wrapper seen for an SDT records its own side; later ones fill the other side. A
	/// second Start for the same SDT replaces the first.
	/// </summary>
	private System.Collections.Generic.IDictionary<IStructuredDocumentTag, TagPair<SdtWrapper, SdtWrapper>> GetSdtPairs()
	{
		if (sdtPairs == null)
		{
			sdtPairs = new Dictionary<IStructuredDocumentTag, TagPair<SdtWrapper, SdtWrapper>>();
			NodeCursor2 walker = context.cxiv().bqan();
			walker.bpzy();
			while (walker.bqac())
			{
				SdtWrapper wrapper = walker.bpzz() as SdtWrapper;
				if (wrapper == null)
				{
					continue;
				}
				SdtWrapper start = ((wrapper.GetKind() == CommentMarkerKind.Start) ? wrapper : null);
				SdtWrapper end = ((wrapper.GetKind() == CommentMarkerKind.End) ? wrapper : null);
				IStructuredDocumentTag sdt;
				TagPair<SdtWrapper, SdtWrapper> pair;
				if (!sdtPairs.TryGetValue(sdt = wrapper.GetSdt(), out pair))
				{
					sdtPairs.Add(sdt, new TagPair<SdtWrapper, SdtWrapper>(start, end));
					continue;
				}
				if (start == null)
				{
					start = pair.ccyk;
				}
				if (end == null)
				{
					end = pair.ccyl;
				}
				sdtPairs[sdt] = new TagPair<SdtWrapper, SdtWrapper>(start, end);
			}
		}
		return sdtPairs;
	}

	/// <summary>
	/// An unknown SDT records a half pair and links nothing. Otherwise the new wrapper replaces its
	/// side, keeps the known other side, and the two get SetPreviousSibling on each other.
	/// </summary>
	private void LinkSdt(LayoutNode11 node)
	{
		SdtWrapper wrapper = node as SdtWrapper;
		if (wrapper == null)
		{
			return;
		}
		IStructuredDocumentTag sdt = wrapper.GetSdt();
		SdtWrapper start = ((wrapper.GetKind() == CommentMarkerKind.Start) ? wrapper : null);
		SdtWrapper end = ((wrapper.GetKind() == CommentMarkerKind.End) ? wrapper : null);
		TagPair<SdtWrapper, SdtWrapper> pair;
		if (!GetSdtPairs().TryGetValue(sdt, out pair))
		{
			GetSdtPairs()[sdt] = new TagPair<SdtWrapper, SdtWrapper>(start, end);
			return;
		}
		SdtWrapper knownStart = pair.ccyk;
		SdtWrapper knownEnd = pair.ccyl;
		if (start != null)
		{
			GetSdtPairs()[sdt] = new TagPair<SdtWrapper, SdtWrapper>(start, knownEnd);
			end = knownEnd;
		}
		else
		{
			GetSdtPairs()[sdt] = new TagPair<SdtWrapper, SdtWrapper>(knownStart, end);
			start = knownStart;
		}
		start.SetPreviousSibling(end);
		end.SetPreviousSibling(start);
	}

	/// <summary>
	/// Start and Separator are stacked; an End pops. For Start S, Separator P, End E, S and E are
	/// linked through bvke and bvjt and both point to P via bvjz. An End with an empty stack links
	/// nothing.
	/// </summary>
	private void LinkFieldChars(LayoutNode11 node)
	{
		FieldCharElement fieldChar = node as FieldCharElement;
		if (fieldChar == null)
		{
			return;
		}
		if (fieldChar.akap() == CommentMarkerKind.Start || fieldChar.akap() == CommentMarkerKind.Separator)
		{
			fieldCharStack.Push(fieldChar);
		}
		else if (fieldCharStack.Count > 0)
		{
			FieldCharElement start = fieldCharStack.Pop();
			FieldCharElement separator = null;
			if (start.akap() == CommentMarkerKind.Separator)
			{
				separator = start;
				start = null;
				// If a Separator has no Start beneath it, nothing is linked.
				if (fieldCharStack.Count > 0)
				{
					start = fieldCharStack.Pop();
					start.bvke(fieldChar);
					fieldChar.bvjt(start);
					if (separator != null)
					{
						start.bvjz(separator);
						fieldChar.bvjz(separator);
					}
				}
			}
			else
			{
				start.bvke(fieldChar);
				fieldChar.bvjt(start);
			}
		}
		// Field starts outside headers and footers are also indexed in the store under bvkg().
		if (node.akap() == CommentMarkerKind.Start && !IsInHeaderFooter(context))
		{
			GetStore().embz()[((FieldCharElement)node).bvkg()] = fieldChar;
		}
	}

	/// <summary>
	/// The first Start registered under a name wins; an End links both ways with the Start stored
	/// under its name, if there is one.
	/// </summary>
	private void LinkBookmark(LayoutNode11 node)
	{
		BookmarkElement2 bookmark = node as BookmarkElement2;
		if (bookmark == null)
		{
			return;
		}
		string name = bookmark.dqqq();
		if (bookmark.akap() == CommentMarkerKind.Start)
		{
			if (!GetStore().emby().cnfr(name))
			{
				GetStore().emby().cnfo(name, bookmark);
			}
			return;
		}
		BookmarkElement2 start = GetStore().emby()[name];
		if (start != null)
		{
			bookmark.akaq(start);
			start.akaq(bookmark);
		}
	}

	private DocumentStore GetStore()
	{
		return context.acsi();
	}

	/// <summary>
	/// After a Start whose partner is not node, node becomes its child; otherwise node shares
	/// previous's parent, so a Start's own partner ends up beside it.
	/// </summary>
	private static void SetParentOf(LayoutNode11 previous, LayoutNode11 node)
	{
		if (previous == null)
		{
			return;
		}
		if (previous.akap() == CommentMarkerKind.Start && GetPartner(previous) != null && GetPartner(previous) != node)
		{
			node.fare(previous);
			return;
		}
		node.fare(previous.farq());
	}

	/// <summary>
	/// Walks from the pair's start to its end and sets the parent of each node: the innermost
	/// still-open nested start, else start itself.
	/// </summary>
	private void RelinkRange(LayoutNode11 node)
	{
		if (GetPartner(node) == null || CommentMarkerKind.Start != node.akap() && CommentMarkerKind.End != node.akap())
		{
			return;
		}
		LayoutNode11 end = ((node.akap() == CommentMarkerKind.End) ? node : node.altj());
		LayoutNode11 start = ((node.akap() == CommentMarkerKind.Start) ? node : node.altj());
		Dictionary<LayoutNode11, LayoutNode11> openPairs = new Dictionary<LayoutNode11, LayoutNode11>();
		UniqueSet<LayoutNode11> closedEnds = new UniqueSet<LayoutNode11>();
		Stack<LayoutNode11> openStarts = new Stack<LayoutNode11>();
		cursor.bpzy(start);
		while (cursor.bqac())
		{
			LayoutNode11 current = (LayoutNode11)cursor.bpzz();
			LayoutNode11 partner = GetPartner(current);
			LayoutNode11 parent = null;
			if (CommentMarkerKind.End == current.akap())
			{
				closedEnds.eidy(current);
				if (partner != null && openPairs.ContainsKey(partner))
				{
					openPairs.Remove(partner);
				}
			}
			if (openPairs.Count > 0)
			{
				while (openStarts.Count > 0)
				{
					parent = openStarts.Peek();
					if (openPairs.ContainsKey(parent))
					{
						break;
					}
					parent = null;
					openStarts.Pop();
				}
			}
			if (current == end)
			{
				// The end's parent is start's ancestor chain minus any ancestor whose partner
				// closed during this walk.
				if (parent == null)
				{
					parent = start.farq();
					while (parent != null && closedEnds.eiea(parent.altj()))
					{
						parent = parent.farq();
					}
				}
				current.fare(parent);
				break;
			}
			current.fare((parent == null) ? start : parent);
			if (partner != null && CommentMarkerKind.Start == current.akap())
			{
				openStarts.Push(current);
				openPairs.Add(current, partner);
			}
		}
		ExtendRange(start, end);
	}

	/// <summary>
	/// Bookmarks never count as partnered here, so RelinkRange and SetParentOf ignore them.
	/// </summary>
	private static LayoutNode11 GetPartner(LayoutNode11 node)
	{
		if (node.altj() == null || node is BookmarkElement2)
		{
			return null;
		}
		return node.altj();
	}

	/// <summary>
	/// Calls to these empty methods are removed from builds without the DEBUG symbol.
	/// </summary>
	[Conditional("DEBUG")]
	internal static void TraceStart(object[] args)
	{
	}

	[Conditional("DEBUG")]
	internal static void TraceEnd(object[] args)
	{
	}

	[Conditional("DEBUG")]
	internal static void TraceState(object[] args)
	{
	}
}
