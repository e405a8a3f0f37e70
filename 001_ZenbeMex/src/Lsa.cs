/*
 * Repeats a span of document nodes once for each record of a data source, as a mail-merge region.
 * Q stores the sources and calls MergeRecords. On the first record, MergeRecords detaches the
 * region's nodes as a template. For each record it then inserts a deep clone at the saved
 * insertion point and updates that clone's fields through a dha updater, which calls back into
 * this class through the sha and sga interfaces. After each copy, nested regions met during the
 * update are merged from child sources with this region as their parent, so value paths and
 * node-replacement handlers chain upward.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.MailMerging;
using ZenbeMex.Tables;

internal class Lsa : sha, sga
{
	/// <summary>
	/// One cached result of a dotted-path prefix in ResolveValue: the source reached, whether its
	/// first rsa1RIb call failed, and whether it came from parentDataSources rather than from a
	/// child lookup.
	/// </summary>
	private sealed class PathEntry
	{
		private readonly ssa dataSource;

		private readonly bool isExhausted;

		private readonly bool isParentSource;

		internal PathEntry(ssa dataSource, bool isExhausted, bool isParentSource)
		{
			this.dataSource = dataSource;
			this.isExhausted = isExhausted;
			this.isParentSource = isParentSource;
		}

		internal ssa DataSource()
		{
			return this.dataSource;
		}

		internal bool IsExhausted()
		{
			return this.isExhausted;
		}

		internal bool IsParentSource()
		{
			return this.isParentSource;
		}
	}

	private sealed class RegionFieldHandler : hda
	{
		private readonly Lsa region;

		internal RegionFieldHandler(Lsa region)
		{
			this.region = region;
		}

		protected override bool hda1RIg(Sga node)
		{
			// A region built with deferToParent hands the field to the parent region's handler and
			// returns false. This needs parentRegion set and its fieldHandler non-null, and that
			// field is only live inside the parent's MergeRecords.
			if (this.region.deferToParent)
			{
				this.region.parentRegion.fieldHandler.i(node.ca());
				return false;
			}
			return base.hda1RIg(node);
		}

		protected override bool hda1RIe(Paragraph paragraph)
		{
			// The paragraph that currently holds the region's copies is always accepted, without
			// asking the base handler.
			if (this.region.GetContainer() == paragraph)
			{
				return true;
			}
			return base.hda1RIe(paragraph);
		}

		protected override bool hda1RIh(Sga node)
		{
			// A node is accepted when its own field, or the field of any descendant node, is a SEQ
			// field.
			if (ContainsSequenceField(node))
			{
				return true;
			}
			return base.hda1RIh(node);
		}

		/// <summary>
		/// Depth-first search over the node tree that stops at the first match.
		/// </summary>
		private static bool ContainsSequenceField(Sga node)
		{
			if (node.ca().Type == FieldType.FieldSequence)
			{
				return true;
			}
			foreach (Sga item in node)
			{
				if (ContainsSequenceField(item))
				{
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// When one node is swapped for another, this handler repoints the region's first and last
	/// copied nodes and every matching entry in the leading and trailing lists. That keeps
	/// RestoreBoundaryContent and CanRemoveParagraph working on live nodes.
	/// </summary>
	private sealed class NodeReplacementHandler : NZ
	{
		[mhb]
		private readonly Lsa region;

		public NodeReplacementHandler(Lsa region)
		{
			this.region = region;
		}

		void NZ.NZ1RIa(Node oldNode, Node newNode)
		{
			if (this.region.firstCopiedNode == oldNode)
			{
				this.region.SetFirstCopiedNode(newNode);
			}
			if (this.region.lastCopiedNode == oldNode)
			{
				this.region.SetLastCopiedNode(newNode);
			}
			for (int i = 0; i < this.region.leadingNodes.Count; i++)
			{
				if (this.region.leadingNodes[i] == oldNode)
				{
					this.region.leadingNodes[i] = newNode;
				}
			}
			for (int j = 0; j < this.region.trailingNodes.Count; j++)
			{
				if (this.region.trailingNodes[j] == oldNode)
				{
					this.region.trailingNodes[j] = newNode;
				}
			}
		}
	}

	private readonly string regionName;

	private Node startNode;

	private Node endNode;

	/// <summary>
	/// Nodes detached by ExtractTemplate. Only clones of them are put back into the document, once
	/// per record.
	/// </summary>
	private readonly List<Node> templateNodes = new List<Node>();

	private readonly Field startField;

	private readonly Field endField;

	/// <summary>
	/// Last child of the start paragraph that lies before the start field. It is set only in
	/// partial-paragraph mode and moved out of the template as leading content.
	/// </summary>
	private Node lastLeadingNode;

	/// <summary>
	/// First node after the end field in the end paragraph. Everything from it onward is moved out
	/// as trailing content.
	/// </summary>
	private Node firstTrailingNode;

	private readonly MailMerge mailMerge;

	private readonly List<Row> mergedRows = new List<Row>();

	private ssa dataSource;

	private ssa[] parentDataSources;

	private bool mergeNested;

	/// <summary>
	/// Stays -1 until the first record. It rises once per record, and once more for each NEXT or
	/// NEXTIF advance.
	/// </summary>
	private int recordIndex;

	/// <summary>
	/// Counts copies dropped by SKIPIF, so MERGESEQ can number only the kept records.
	/// </summary>
	private int skippedRecordCount;

	/// <summary>
	/// Set when a NEXT or NEXTIF field finds no further record. After that, the sga callbacks
	/// return null and nested merging stops.
	/// </summary>
	private bool isDataExhausted;

	private Nsa nestedRegions;

	private gf<Lsa> regionsToRemove;

	private Jf<PathEntry> fieldPathCache;

	/// <summary>
	/// valueSource, valueName and hasValue are the outputs of the latest ResolveValue call. Aa, Ba,
	/// Da, GetMergeField and GetRecordIndex read them.
	/// </summary>
	private ssa valueSource;

	private string valueName;

	private bool hasValue;

	private Qsa valueTracker;

	private CompositeNode container;

	private Node insertionPoint;

	private bool hasPlaceholderParagraph;

	[mhb]
	private Lsa parentRegion;

	private readonly List<Node> trailingNodes = new List<Node>();

	private readonly List<Node> leadingNodes = new List<Node>();

	private Node lastCopiedNode;

	private Node firstCopiedNode;

	private bool skipRecord;

	/// <summary>
	/// The nodes just before and after the current copy. RemoveCurrentCopy uses them to find and
	/// delete that copy.
	/// </summary>
	private Node nodeBeforeCopy;

	private Node nodeAfterCopy;

	private NZ replacementHandler;

	private NZ cloneHandler;

	private RegionFieldHandler fieldHandler;

	private readonly bool deferToParent;

	/// <summary>
	/// A region that covers the whole document, from its first to its last section, with no name
	/// and no bounding fields.
	/// </summary>
	internal Lsa(Document document)
	{
		regionName = string.Empty;
		SetStartNode(document.FirstSection);
		SetEndNode(document.LastSection);
		mailMerge = document.MailMerge;
		startField = null;
		endField = null;
	}

	internal Lsa(string name, Field start, Field end, bool deferToParent)
	{
		this.deferToParent = deferToParent;
		regionName = name;
		mailMerge = start.V().MailMerge;
		// Boundaries are computed here and again in ExtractTemplate, just before the fields are
		// removed.
		SetBoundaries(start, end);
		startField = start;
		endField = end;
	}

	/// <summary>
	/// Two regions match when CanMatch allows the pair and they share a boundary node. For example,
	/// first's start being second's end gives true.
	/// </summary>
	internal static bool M(Lsa first, Lsa second)
	{
		return CanMatch(first, second) && SharesBoundary(first, second);
	}

	private static bool CanMatch(Lsa first, Lsa second)
	{
		// In whole-paragraph mode any pair qualifies. Otherwise both regions must start and end on
		// rows.
		return first.mailMerge.UseWholeParagraphAsRegion || (SpansRows(first) && SpansRows(second));
	}

	private static bool SpansRows(Lsa region)
	{
		return region.GetStartNode() is Row && region.GetEndNode() is Row;
	}

	private static bool SharesBoundary(Lsa first, Lsa second)
	{
		// True when any of the four start/end pairings is the same node.
		if (first.GetStartNode() != second.GetStartNode() && first.GetStartNode() != second.GetEndNode() && first.GetEndNode() != second.GetStartNode())
		{
			return first.GetEndNode() == second.GetEndNode();
		}
		return true;
	}

	/// <summary>
	/// Sets up the sources and the chained replacement and clone handlers, then merges. For
	/// example, three records with no NEXT fields move recordIndex through -1, 0, 1, 2, so Q
	/// returns 3. The path cache and valueSource are cleared afterward, so the next Q starts fresh.
	/// </summary>
	internal int Q(ssa source, ssa[] parentSources, bool mergeNested)
	{
		dataSource = source;
		parentDataSources = parentSources;
		this.mergeNested = mergeNested;
		recordIndex = -1;
		isDataExhausted = false;
		// A nested region's handlers are chained onto its parent's, so replacements inside its
		// copies also update the parent's tracked nodes.
		NZ parentHandler = ((parentRegion == null) ? null : parentRegion.replacementHandler);
		replacementHandler = OZ.e(parentHandler, new NodeReplacementHandler(this));
		cloneHandler = OZ.e(parentHandler, mailMerge.T());
		MergeRecords();
		fieldPathCache = null;
		valueSource = null;
		return recordIndex + 1;
	}

	private void SetParentRegion(Lsa region)
	{
		parentRegion = region;
	}

	internal string S()
	{
		return regionName;
	}

	private Node GetStartNode()
	{
		return startNode;
	}

	private void SetStartNode(Node node)
	{
		startNode = node;
	}

	private Node GetEndNode()
	{
		return endNode;
	}

	private void SetEndNode(Node node)
	{
		endNode = node;
	}

	internal Field Z()
	{
		return startField;
	}

	internal Field aa()
	{
		return endField;
	}

	/// <summary>
	/// Both boundaries are set only when SetBoundaries got past its early return, which happens
	/// when H() is true on either field.
	/// </summary>
	internal bool ba()
	{
		if (GetStartNode() != null)
		{
			return GetEndNode() != null;
		}
		return false;
	}

	private void SetBoundaries(Field start, Field end)
	{
		if (start.H() || end.H())
		{
			return;
		}
		// The start and end fields must both sit in paragraphs. Otherwise the region cannot be
		// bounded, and an exception is thrown.
		if (((Node)start.Start).f().NodeType != NodeType.Paragraph || ((Node)end.Start).f().NodeType != NodeType.Paragraph)
		{
			throw new InvalidOperationException(iEb.i(-613171876));
		}
		Paragraph startParagraph = (Paragraph)((Node)start.End).f();
		Paragraph endParagraph = (Paragraph)((Node)end.Start).f();
		if (((Node)startParagraph).f() == ((Node)endParagraph).f())
		{
			// These check for content after the start field's end and before the end field's
			// start, within their paragraphs.
			bool startHasContent = HasContentBeyond(start.End);
			bool endHasContent = HasContentBeyond(end.Start);
			// When both paragraphs would be excluded and the end paragraph directly follows the
			// start paragraph, the start would land after the end. Treating both as having content
			// keeps the two paragraphs as a valid start and end.
			if (!startHasContent && !endHasContent && start.End.ParentNode.NextSibling == end.Start.ParentNode)
			{
				startHasContent = (endHasContent = true);
			}
			// Example: start field alone in paragraph A, body in B..C, end field alone in D. With
			// exclusion on, the region becomes B..C.
			bool excludeParagraphs = mailMerge.P() || !mailMerge.UseWholeParagraphAsRegion;
			SetStartNode((excludeParagraphs && !startHasContent) ? ((Node)startParagraph).NextSibling : ((Node)startParagraph));
			SetEndNode((excludeParagraphs && !endHasContent) ? ((Node)endParagraph).PreviousSibling : ((Node)endParagraph));
			lastLeadingNode = null;
			firstTrailingNode = null;
			// In partial-paragraph mode a kept boundary paragraph also holds text outside the
			// region. The runs before the start field and after the end field are marked, so
			// ExtractTemplate can lift them out.
			if (!mailMerge.UseWholeParagraphAsRegion)
			{
				if (startParagraph == GetStartNode())
				{
					lastLeadingNode = start.Start.PreviousSibling;
				}
				if (endParagraph == GetEndNode())
				{
					firstTrailingNode = end.End.NextSibling;
				}
				// When both fields share one paragraph, the region is the inline run between the
				// start field's End and the end field's Start, and there is no leading or trailing
				// content.
				if (startParagraph == endParagraph)
				{
					SetStartNode(start.End.NextSibling);
					SetEndNode(end.Start.PreviousSibling);
					lastLeadingNode = null;
					firstTrailingNode = null;
				}
			}
		}
		else if (((Node)startParagraph).f().NodeType == NodeType.Cell && ((Node)endParagraph).f().NodeType == NodeType.Cell && ((Node)((Node)startParagraph).f()).f() == ((Node)((Node)endParagraph).f()).f())
		{
			// In the cell case the region widens to the row that holds the start paragraph's cell,
			// so start and end are the same Row.
			Cell cell = startParagraph.E();
			Node row = cell.ParentRow;
			SetStartNode(row);
			SetEndNode(row);
		}
		else
		{
			// Any other layout, such as fields in unrelated containers, throws with the region's
			// name in the message.
			throw new InvalidOperationException(string.Format(iEb.i(-613172079), S()));
		}
	}

	private static bool HasContentBeyond(FieldChar fieldChar)
	{
		// The walk goes forward from a FieldEnd and backward from any other field char. It returns
		// true at the first node for which wva.k is true, and false when the walk reaches null.
		bool forward = fieldChar.NodeType == NodeType.FieldEnd;
		Node node = fieldChar.H(forward);
		while (node != null)
		{
			if (wva.k(node))
			{
				return true;
			}
			node = node.H(forward);
		}
		return false;
	}

	private void ExtractTemplate()
	{
		if (Z() != null)
		{
			SetBoundaries(Z(), aa());
		}
		RemoveRegionFields(true);
		container = GetStartNode().ParentNode;
		// When the start node has no parent, nothing is extracted and templateNodes stays empty.
		if (container == null)
		{
			return;
		}
		insertionPoint = GetStartNode();
		Node current;
		Node node;
		do
		{
			current = insertionPoint;
			if (current == null)
			{
				// Running out of siblings before reaching the end node means the boundaries are
				// inconsistent, so it throws.
				throw new InvalidOperationException(iEb.i(-613172216));
			}
			insertionPoint = current.NextSibling;
			Node leadingEnd = ((current == GetStartNode()) ? lastLeadingNode : null);
			Node trailingStart = ((current == GetEndNode()) ? firstTrailingNode : null);
			if (leadingEnd != null)
			{
				// Leading children are collected first and removed after, because removing them
				// during the NextSibling walk would cut the walk short. RestoreBoundaryContent
				// later puts them into the first copy.
				for (node = ((CompositeNode)current).FirstChild; node != null; node = node.NextSibling)
				{
					leadingNodes.Add(node);
					if (node == leadingEnd)
					{
						break;
					}
				}
				foreach (Node item in leadingNodes)
				{
					item.Remove();
				}
			}
			if (trailingStart != null)
			{
				for (node = trailingStart; node != null; node = node.NextSibling)
				{
					trailingNodes.Add(node);
				}
				foreach (Node item2 in trailingNodes)
				{
					item2.Remove();
				}
			}
			current.Remove();
			templateNodes.Add(current);
		}
		while (current != GetEndNode());
		// When the region was the tail of a Body, an empty paragraph is appended as an anchor so
		// copies insert before it. RemovePlaceholderParagraph removes it once merging is done.
		hasPlaceholderParagraph = container.NodeType == NodeType.Body && insertionPoint == null;
		if (hasPlaceholderParagraph)
		{
			insertionPoint = new Paragraph(((Node)container).j());
			container.InsertAfter(insertionPoint, container.LastChild);
		}
	}

	/// <summary>
	/// Puts the lifted leading nodes, in their original order, at the start of the first copied
	/// node, and appends the trailing nodes to the last copied node. Both copied nodes are cast to
	/// CompositeNode.
	/// </summary>
	private void RestoreBoundaryContent()
	{
		if (leadingNodes.Count > 0)
		{
			CompositeNode firstParent = (CompositeNode)firstCopiedNode;
			Node node = null;
			foreach (Node item in leadingNodes)
			{
				node = firstParent.InsertAfter(item, node);
			}
		}
		if (trailingNodes.Count <= 0)
		{
			return;
		}
		CompositeNode lastParent = (CompositeNode)lastCopiedNode;
		foreach (Node item2 in trailingNodes)
		{
			lastParent.AppendChild(item2);
		}
	}

	/// <summary>
	/// The start field is removed by its Start char and the end field by its End char. The
	/// whole-document region has neither, so nothing happens for it.
	/// </summary>
	private void RemoveRegionFields(bool beforeMerge)
	{
		if (Z() != null)
		{
			RemoveRegionField(Z(), Z().Start, beforeMerge);
			RemoveRegionField(aa(), aa().End, beforeMerge);
		}
	}

	private void RemoveRegionField(Field field, FieldChar fieldChar, bool beforeMerge)
	{
		// A field char whose paragraph is already detached is left alone.
		if (fieldChar.ParentNode.ParentNode == null)
		{
			return;
		}
		// The paragraph is captured before the field is removed. It is considered for removal when
		// P() is true, or after merging in partial-paragraph mode.
		Paragraph paragraph = ((mailMerge.P() || (!beforeMerge && !mailMerge.UseWholeParagraphAsRegion)) ? (fieldChar.ParentNode as Paragraph) : null);
		field.Remove();
		if (paragraph != null && CanRemoveParagraph(paragraph))
		{
			paragraph.Remove();
		}
	}

	/// <summary>
	/// A paragraph stays when its A() is true. In a nested region it also stays when it is the
	/// parent's first or last copied node and the parent's leading or trailing nodes hold content.
	/// </summary>
	private bool CanRemoveParagraph(Paragraph paragraph)
	{
		if (paragraph.A())
		{
			return false;
		}
		if (mailMerge.UseWholeParagraphAsRegion)
		{
			return true;
		}
		if (parentRegion == null)
		{
			return true;
		}
		if (parentRegion.firstCopiedNode == paragraph && ContainsContent(parentRegion.leadingNodes))
		{
			return false;
		}
		if (parentRegion.lastCopiedNode == paragraph && ContainsContent(parentRegion.trailingNodes))
		{
			return false;
		}
		return true;
	}

	private static bool ContainsContent(IEnumerable<Node> nodes)
	{
		foreach (Node item in nodes)
		{
			if (wva.k(item))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Clears a region that got no records, unless its start node's x() is true. In
	/// partial-paragraph mode, for a region that is not a row region, the span between the start
	/// field's End and the end field's Start is passed to IY.i. Otherwise the boundary nodes are
	/// removed. The bounding fields are removed in both cases.
	/// </summary>
	internal void ia()
	{
		if (!GetStartNode().x())
		{
			if (!mailMerge.UseWholeParagraphAsRegion && !IsRowRegion())
			{
				IY.i(Z().End, false, aa().Start, false, ova.None);
			}
			else
			{
				RemoveRegionNodes();
			}
			RemoveRegionFields(false);
		}
	}

	private void RemoveRegionNodes()
	{
		Cell cell = GetEndNode().ParentNode as Cell;
		Node node = GetStartNode();
		Node nextSibling;
		while (true)
		{
			nextSibling = node.NextSibling;
			node.Remove();
			// When removing a paragraph empties the cell, a new paragraph built from the removed
			// paragraph's K() and P() values is appended, so the cell still holds a paragraph.
			if (cell != null && cell.GetChildNodes(NodeType.Any, false).Count == 0 && node.NodeType == NodeType.Paragraph)
			{
				Paragraph removed = (Paragraph)node;
				Paragraph replacement = new Paragraph(cell.Document, sY.a<cwa>(removed.K()), sY.a<jbb>(removed.P()));
				cell.AppendChild(replacement);
			}
			if (node == GetEndNode())
			{
				break;
			}
			node = nextSibling;
			if (node == null)
			{
				// Running out of siblings before reaching the end node throws, as in
				// ExtractTemplate.
				throw new InvalidOperationException(iEb.i(-613172216));
			}
		}
	}

	/// <summary>
	/// The template is extracted lazily, so a source with no records leaves the document untouched
	/// apart from the optional ia cleanup. Each record bumps recordIndex, clears caches, inserts a
	/// copy and updates it.
	/// </summary>
	private void MergeRecords()
	{
		bool flag = false;
		fieldHandler = new RegionFieldHandler(this);
		dha updater = new dha(mailMerge.ba(), mailMerge.ca(), fieldHandler);
		updater.q();
		// This region is passed to Oa().b and Pa().c before the loop, and to Oa().c and Pa().d
		// after it, bracketing all per-record updates.
		updater.Oa().b(this);
		updater.Pa().c(this);
		while (dataSource.rsa1RIb())
		{
			if (!flag)
			{
				ExtractTemplate();
				flag = true;
			}
			recordIndex++;
			ResetRecordCaches();
			IList<Node> list = InsertTemplateCopy();
			UpdateCopy(list, updater);
		}
		RestoreBoundaryContent();
		updater.Oa().c(this);
		updater.Pa().d(this);
		updater.s();
		RemoveEmptyRows();
		if (flag)
		{
			RemovePlaceholderParagraph();
		}
		else if (mailMerge.O())
		{
			ia();
		}
		mailMerge.ba().ga();
		// The field handler is live only while this method runs. Deferring child regions read it
		// through parentRegion.
		fieldHandler = null;
	}

	internal virtual bool Lsa1RIca()
	{
		return false;
	}

	private void UpdateCopy(IList<Node> nodes, dha updater)
	{
		// Nested regions and removal marks are rebuilt for each copy. A SKIPIF callback can set
		// skipRecord while updater.I runs.
		nestedRegions = new Nsa();
		regionsToRemove = new gf<Lsa>();
		skipRecord = false;
		updater.I(nodes);
		if (skipRecord)
		{
			// A skipped copy is passed to updater.J, deleted, and counted in skippedRecordCount.
			updater.J(nodes);
			RemoveCurrentCopy();
			skippedRecordCount++;
		}
		else
		{
			TrackMergedRow(nodes);
		}
		updater.Ta().b();
		tga tracker = (tga)updater.Pa().h(typeof(tga));
		if (tracker != null)
		{
			tracker.g();
		}
	}

	/// <summary>
	/// For a row region the copy's first node is the cloned Row, because the template starts at the
	/// start Row.
	/// </summary>
	private void TrackMergedRow(IList<Node> nodes)
	{
		if (mailMerge.R() && IsRowRegion())
		{
			mergedRows.Add((Row)nodes[0]);
		}
	}

	private void RemoveEmptyRows()
	{
		// Only tracked rows are checked. A row counts as empty when none of its cells has a
		// paragraph with A() true. A row with no cells also counts as empty.
		if (!mailMerge.R() || !IsRowRegion())
		{
			return;
		}
		foreach (Row item in mergedRows)
		{
			if (IsRowEmpty(item))
			{
				item.Remove();
			}
		}
	}

	private static bool IsRowEmpty(Row row)
	{
		foreach (Cell cell in row.Cells)
		{
			if (!IsCellEmpty(cell))
			{
				return false;
			}
		}
		return true;
	}

	private static bool IsCellEmpty(Cell cell)
	{
		foreach (Paragraph paragraph in cell.Paragraphs)
		{
			if (paragraph.A())
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// When an after-node exists and the first node to delete is that after-node, the copy added
	/// nothing, so there is nothing to remove. With no after-node, the copy ran to the end of the
	/// container.
	/// </summary>
	private void RemoveCurrentCopy()
	{
		Node first;
		Node last;
		if (nodeAfterCopy != null)
		{
			first = ((nodeBeforeCopy != null) ? nodeBeforeCopy.NextSibling : nodeAfterCopy.ParentNode.FirstChild);
			last = nodeAfterCopy.PreviousSibling;
			if (first == nodeAfterCopy)
			{
				return;
			}
		}
		else
		{
			first = ((nodeBeforeCopy != null) ? nodeBeforeCopy.NextSibling : GetContainer().FirstChild);
			last = GetContainer().LastChild;
		}
		Node node = first;
		while (node != null)
		{
			Node current = node;
			// The next node is read before Remove, because Remove detaches the current node from
			// the sibling chain.
			node = ((node == last) ? null : node.NextSibling);
			current.Remove();
		}
	}

	/// <summary>
	/// Runs for every record, so value-tracker state and cached path entries from the previous
	/// record are not reused.
	/// </summary>
	private void ResetRecordCaches()
	{
		if (valueTracker != null)
		{
			valueTracker.d();
		}
		if (fieldPathCache != null)
		{
			fieldPathCache.o();
		}
	}

	private void MergeNestedRegions()
	{
		if (!isDataExhausted && mergeNested)
		{
			nestedRegions.d();
			// Parent sources are shifted one place so this region's source comes first. For
			// example, parents [P1] become [D, P1]. A child's path then takes D first, then P1.
			ssa[] sources = new ssa[parentDataSources.Length + 1];
			parentDataSources.CopyTo(sources, 1);
			sources[0] = dataSource;
			foreach (Lsa region in nestedRegions.l())
			{
				region.SetParentRegion(this);
				// Regions marked during the update are cleared instead of merged, but only when
				// O() is true.
				if (regionsToRemove.Ye1RIb(region))
				{
					if (mailMerge.O())
					{
						region.ia();
					}
					continue;
				}
				// A nested region merges from the child source named after it. When no such source
				// exists, the region is cleared if O() is true.
				ssa nestedSource = dataSource.ssa1RIg(region.S(), false);
				if (nestedSource != null)
				{
					region.Q(nestedSource, sources, true);
				}
				else if (mailMerge.O())
				{
					region.ia();
				}
			}
		}
	}

	private Field GetMergeField(Field field)
	{
		// Returns the merge-field view of a field, or null. When Rfa1RIa is true, the field also
		// needs a non-null resolved value with hasValue set. ResolveValue updates valueSource,
		// valueName and hasValue as a side effect.
		if (fha.B(field))
		{
			return null;
		}
		Rfa mergeFieldInfo = FieldMergeField.j(field);
		if (mergeFieldInfo == null)
		{
			return null;
		}
		FieldMergeField mergeField = FieldMergeField.i(mergeFieldInfo);
		if (mergeFieldInfo.Rfa1RIa())
		{
			if (ResolveValue(mergeField) == null)
			{
				return null;
			}
			if (!hasValue)
			{
				return null;
			}
		}
		return mergeField;
	}

	/// <summary>
	/// Resolves the value first, so the event args carry the source, name and record index of this
	/// lookup. The return value tells whether a value was found.
	/// </summary>
	internal bool Aa(FieldMergeField field, out FieldMergingArgs args)
	{
		object value = ResolveValue(field);
		args = new FieldMergingArgs(mailMerge.ba(), valueSource.a, GetRecordIndex(), field, valueName, field.FieldNameNoPrefix, value);
		mailMerge.V(args);
		return hasValue;
	}

	internal bool Ba(FieldMergeField field, out ImageFieldMergingArgs args)
	{
		object value = ResolveValue(field);
		args = new ImageFieldMergingArgs(mailMerge.ba(), valueSource.a, GetRecordIndex(), field, valueName, field.FieldNameNoPrefix, value, field.A(), field.B());
		mailMerge.W(args);
		return hasValue;
	}

	/// <summary>
	/// Walks the field's mapped path one segment at a time. Leading segments accepted by Jsa.f take
	/// successive parent sources. The first other segment switches to child lookups on the current
	/// source. Each prefix's result, including null, is cached until the next record.
	/// </summary>
	private object ResolveValue(FieldMergeField field)
	{
		ssa current = dataSource;
		valueSource = current;
		string path = mailMerge.U(field.FieldNameNoPrefix);
		if (path == null)
		{
			return null;
		}
		int position = -1;
		bool isExhausted = false;
		bool useParentSources = true;
		int parentIndex = 0;
		while (true)
		{
			valueSource = current;
			valueName = Jsa.e(path, position);
			if (isExhausted)
			{
				break;
			}
			int nextPosition = Jsa.c(path, position);
			if (nextPosition == -1)
			{
				break;
			}
			string prefix = Jsa.d(path, nextPosition);
			PathEntry entry = null;
			if (fieldPathCache != null && fieldPathCache.u(prefix))
			{
				entry = fieldPathCache[prefix];
				if (entry != null)
				{
					// A cached parent entry still advances parentIndex, so later misses take the
					// same parent as an uncached walk would.
					if (entry.IsParentSource())
					{
						parentIndex++;
					}
					else
					{
						useParentSources = false;
					}
				}
			}
			else
			{
				string sourceName = Jsa.e(prefix, position);
				if (useParentSources && Jsa.f(sourceName))
				{
					if (parentIndex < parentDataSources.Length)
					{
						ssa parentSource = parentDataSources[parentIndex++];
						entry = new PathEntry(parentSource, false, true);
					}
				}
				else
				{
					useParentSources = false;
					// A child source is moved once with rsa1RIb. If that fails, the entry is
					// marked exhausted, and the walk stops with hasValue false.
					ssa childSource = current.ssa1RIg(sourceName, true);
					if (childSource != null)
					{
						bool childExhausted = !childSource.rsa1RIb();
						entry = new PathEntry(childSource, childExhausted, false);
					}
				}
				if (fieldPathCache == null)
				{
					fieldPathCache = new Jf<PathEntry>(false);
				}
				fieldPathCache[prefix] = entry;
			}
			if (entry == null)
			{
				break;
			}
			current = entry.DataSource();
			isExhausted = entry.IsExhausted();
			position = nextPosition;
		}
		object value = null;
		// hasValue is true only when the final source is not exhausted and ssa1RIf finds valueName
		// in it.
		hasValue = !isExhausted && valueSource.ssa1RIf(valueName, out value);
		return value;
	}

	internal int Da()
	{
		// Returns -1 unless the data source's b flag is set. The tracker is created lazily and
		// reset per record by ResetRecordCaches.
		if (!dataSource.b)
		{
			return -1;
		}
		if (valueTracker == null)
		{
			valueTracker = new Qsa(mailMerge, dataSource);
		}
		return valueTracker.e(valueSource, valueName, hasValue);
	}

	/// <summary>
	/// NEXT and NEXTIF advance within the same copy. When no record remains, the region is marked
	/// exhausted instead.
	/// </summary>
	private void MoveToNextRecord()
	{
		if (dataSource.rsa1RIb())
		{
			recordIndex++;
			ResetRecordCaches();
		}
		else
		{
			isDataExhausted = true;
		}
	}

	private IList<Node> InsertTemplateCopy()
	{
		// The nodes bracketing the copy are recorded before insertion, for RemoveCurrentCopy.
		nodeAfterCopy = insertionPoint;
		if (insertionPoint != null)
		{
			nodeBeforeCopy = insertionPoint.PreviousSibling;
		}
		else if (GetContainer() != null)
		{
			nodeBeforeCopy = GetContainer().LastChild;
		}
		else
		{
			nodeBeforeCopy = null;
		}
		IList<Node> list = new List<Node>();
		foreach (Node item in templateNodes)
		{
			Node copy = item.yqnu5w7h4u738xd5mgd378cvp6bv5ld41RII(true, cloneHandler);
			if (insertionPoint != null)
			{
				GetContainer().InsertBefore(copy, insertionPoint);
			}
			else
			{
				GetContainer().InsertAfter(copy, GetContainer().LastChild);
			}
			list.Add(copy);
			// firstCopiedNode is set only once for the region, while lastCopiedNode follows every
			// clone. So leading content lands in the first record's copy and trailing content in
			// the last record's copy.
			if (firstCopiedNode == null)
			{
				SetFirstCopiedNode(copy);
			}
			SetLastCopiedNode(copy);
		}
		return list;
	}

	private void SetFirstCopiedNode(Node node)
	{
		firstCopiedNode = node;
	}

	private void SetLastCopiedNode(Node node)
	{
		lastCopiedNode = node;
	}

	/// <summary>
	/// The anchor paragraph is removed, and EnsureMinimum is called on the body.
	/// </summary>
	private void RemovePlaceholderParagraph()
	{
		if (hasPlaceholderParagraph)
		{
			CompositeNode body = GetContainer();
			insertionPoint.Remove();
			((Body)body).EnsureMinimum();
		}
	}

	/// <summary>
	/// A field is skipped when its H() is true, when nestedRegions.k() is true, or when it is a
	/// merge field whose t() or u() is true.
	/// </summary>
	private bool IsSkippedField(Field field)
	{
		if (field.H())
		{
			return true;
		}
		if (nestedRegions.k())
		{
			return true;
		}
		if (field.Type == FieldType.FieldMergeField)
		{
			FieldMergeField mergeField = (FieldMergeField)field;
			if (mergeField.t() || mergeField.u())
			{
				return true;
			}
		}
		return false;
	}

	void sha.sha1RIa(bha stage)
	{
		if (stage == bha.DeferredUpdateListener)
		{
			MergeNestedRegions();
		}
	}

	Wga sha.sha1RIb(Field field, bool isStart)
	{
		// nestedRegions.g is called first, so it runs for end callbacks as well as starts. Only a
		// start it accepts is deferred.
		if ((nestedRegions.g(field, isStart) && isStart) ? true : false)
		{
			return CreateFieldAction(field, Xga.Defer);
		}
		if (IsSkippedField(field))
		{
			return CreateFieldAction(field, Xga.Skip);
		}
		Field mergeField = GetMergeField(field);
		if (mergeField != null)
		{
			return CreateFieldAction(mergeField, Xga.Update);
		}
		return CreateFieldAction(field, Xga.Update);
	}

	void sha.sha1RIc(Sga node, cha stage)
	{
		// Removal marks are gathered only when nested merging is on, once a node's update reaches
		// Completed.
		if (mergeNested && stage == cha.Completed)
		{
			CollectRegionsToRemove(node);
		}
	}

	private void CollectRegionsToRemove(Sga node)
	{
		// The recursion stops once every nested region has been marked.
		if (nestedRegions.l().d() - regionsToRemove.Ye1RIe() == 0)
		{
			return;
		}
		MarkRegionToRemove(node);
		foreach (Sga item in node)
		{
			CollectRegionsToRemove(item);
		}
	}

	/// <summary>
	/// A merge field with t() true that is a nested region's start field marks that region. Only
	/// the first matching region is marked.
	/// </summary>
	private void MarkRegionToRemove(Sga node)
	{
		Field field = node.ca();
		if (field.Type != FieldType.FieldMergeField)
		{
			return;
		}
		FieldMergeField mergeField = (FieldMergeField)field;
		if (!mergeField.t())
		{
			return;
		}
		foreach (Lsa item in nestedRegions.l())
		{
			if (item.Z() == field)
			{
				regionsToRemove.Ye1RIa(item);
				break;
			}
		}
	}

	private Wga CreateFieldAction(Field field, Xga action)
	{
		// Cleanup is set to Remove only for static fields. The unconditional flag is never set on
		// skipped fields.
		Qga cleanup = (IsStaticField(field) ? Qga.Remove : Qga.None);
		return new Wga(field, action, action != Xga.Skip && IsUnconditionalField(field), cleanup);
	}

	private bool IsStaticField(Field field)
	{
		// Only applies when RemoveStaticFields is set. The listed types are never static. Any
		// other type is static when fha.A gives a nonzero value and fha.e is false.
		if ((mailMerge.CleanupOptions & MailMergeCleanupOptions.RemoveStaticFields) == 0)
		{
			return false;
		}
		switch (field.Type)
		{
		case FieldType.FieldPrintDate:
		case FieldType.FieldDate:
		case FieldType.FieldTime:
		case FieldType.FieldFormula:
		case FieldType.FieldInclude:
		case FieldType.FieldLink:
		case FieldType.FieldBarcode:
		case FieldType.FieldSection:
		case FieldType.FieldIncludeText:
		case FieldType.FieldNoteRef:
		case FieldType.FieldHyperlink:
		case FieldType.FieldDisplayBarcode:
		case FieldType.FieldMergeBarcode:
			return false;
		default:
			if (fha.A(field.Type) != 0)
			{
				return !fha.e(field.Type);
			}
			return false;
		}
	}

	private bool IsUnconditionalField(Field field)
	{
		// Applies only when UnconditionalMergeFieldsAndRegions is on. Types outside the list
		// qualify when they resolve to a merge field, which also runs ResolveValue.
		if (!mailMerge.UnconditionalMergeFieldsAndRegions)
		{
			return false;
		}
		switch (field.Type)
		{
		case FieldType.FieldNext:
		case FieldType.FieldNextIf:
		case FieldType.FieldSkipIf:
		case FieldType.FieldMergeRec:
		case FieldType.FieldMergeField:
		case FieldType.FieldIncludeText:
		case FieldType.FieldMergeSeq:
		case FieldType.FieldAddressBlock:
		case FieldType.FieldGreetingLine:
			return true;
		default:
			return GetMergeField(field) != null;
		}
	}

	uda sga.sga1RIa(Field field)
	{
		// Once the data is exhausted, every record-control field gets a null result.
		if (isDataExhausted)
		{
			return null;
		}
		uda result = null;
		switch (field.Type)
		{
		case FieldType.FieldNext:
			MoveToNextRecord();
			return tea.a;
		case FieldType.FieldNextIf:
			result = ((FieldNextIf)field).a();
			// NEXTIF advances, and SKIPIF drops the copy, when the result's g() is false and its
			// uda1RIf() is true.
			if (!result.g() && result.uda1RIf())
			{
				MoveToNextRecord();
			}
			return result;
		case FieldType.FieldSkipIf:
			result = ((FieldSkipIf)field).a();
			if (!result.g() && result.uda1RIf())
			{
				skipRecord = true;
			}
			return result;
		case FieldType.FieldMergeRec:
			// MERGEREC is 1-based. MERGESEQ subtracts skipped copies: with recordIndex 4 and one
			// skip, MERGEREC gives 5 and MERGESEQ gives 4.
			return new iea(recordIndex + 1);
		case FieldType.FieldMergeSeq:
			return new iea(recordIndex - skippedRecordCount + 1);
		default:
			return null;
		}
	}

	object sga.sga1RIb(Field field)
	{
		if (isDataExhausted)
		{
			return null;
		}
		// Merge fields get this region. Address-block and greeting-line fields get the data
		// source. All other fields get null.
		if (field.Type == FieldType.FieldMergeField)
		{
			return this;
		}
		switch (field.Type)
		{
		case FieldType.FieldAddressBlock:
		case FieldType.FieldGreetingLine:
			return dataSource;
		default:
			return null;
		}
	}

	private int GetRecordIndex()
	{
		// A value taken from a parent or child source reports index 1. A value from this region's
		// own source reports the 0-based recordIndex.
		if (valueSource != dataSource)
		{
			return 1;
		}
		return recordIndex;
	}

	private bool IsRowRegion()
	{
		return GetStartNode() is Row;
	}

	private CompositeNode GetContainer()
	{
		// The insertion point's current parent is used when there is one, so the result follows
		// where copies actually go. Without an insertion point, the stored container is returned.
		if (insertionPoint == null)
		{
			return container;
		}
		return insertionPoint.ParentNode;
	}
}
