internal partial class RegionMerger : IFieldResolver2, IFieldResolver {
	/// <summary>
	/// Region name used in error messages and matched against the data source when this region is
	/// nested; the whole-document constructor sets it to the empty string.
	/// </summary>
	private readonly string regionName;
	/// <summary>
	/// Start and end region fields; both are null for the whole-document merger, and every method
	/// that reads them checks GetStartField() first or runs only on the field-bounded path.
	/// </summary>
	private readonly ZenbeMex.Fields.Field startField;
	private readonly ZenbeMex.Fields.Field endField;
	/// <summary>
	/// First and last node of the region's content, either whole siblings (paragraphs, or one table
	/// row) or, when both fields share a paragraph, the inline nodes between them; ComputeBounds
	/// sets both.
	/// </summary>
	private ZenbeMex.Node firstNode;
	private ZenbeMex.Node lastNode;
	/// <summary>
	/// Set only when ComputeBounds picks a whole row, so IsTableRegion is true only for row
	/// regions.
	/// </summary>
	private ZenbeMex.Tables.Table parentTable;
	/// <summary>
	/// Set by Finish for table regions and by RemoveEmptyRows; RemoveEmptyTables reads it to decide
	/// whether this region's table may go.
	/// </summary>
	private bool tableEmptied;
	/// <summary>
	/// Inline nodes in the first and last region paragraphs that lie outside the fields; set only
	/// when UseWholeParagraphAsRegion is off and the paragraph is kept in the region.
	/// </summary>
	private ZenbeMex.Node leadingBoundary;
	private ZenbeMex.Node trailingBoundary;
	private IAttributeSet dataSource;
	/// <summary>
	/// Enclosing data sources, innermost first: a nested Merge receives the parent's dataSource at
	/// index 0 followed by the parent's own parents.
	/// </summary>
	private IAttributeSet[] parentSources;
	private bool processNested;
	/// <summary>
	/// Zero-based index of the current record; -1 before the first, so Merge can return recordIndex
	/// + 1 as the number of records consumed.
	/// </summary>
	private int recordIndex;
	/// <summary>
	/// Records dropped by a true SKIPIF; subtracted for MERGESEQ.
	/// </summary>
	private int skippedCount;
	/// <summary>
	/// Set when a NEXT or NEXTIF asks for a record that the source no longer has; from then on the
	/// IFieldResolver methods return null and nested regions are not merged.
	/// </summary>
	private bool isExhausted;
	private MergeFieldScanner scanner;
	/// <summary>
	/// Per-record cache of dotted-prefix lookups built by ResolveValue; cleared by ResetRecordState
	/// and dropped at the end of Merge.
	/// </summary>
	private LookupTable2<MergeSource> sourceCache;
	/// <summary>
	/// Source and unprefixed field name from the latest ResolveValue call; the merging events and
	/// GetOutputIndex read them, so ResolveValue must run first.
	/// </summary>
	private IAttributeSet currentSource;
	private string currentFieldName;
	private bool hasValue;
	private ConditionalState conditionalState;
	private ZenbeMex.CompositeNode container;
	/// <summary>
	/// Node the next record's clones go before; null means append to container.
	/// </summary>
	private ZenbeMex.Node insertionPoint;
	/// <summary>
	/// True when ExtractTemplate appended a temporary empty paragraph so clones have a node to go
	/// before; RemovePlaceholder takes it out again.
	/// </summary>
	private bool addedPlaceholder;
	[ZenbeMex.XAttr.Link]
	private RegionMerger parentRegion;
	/// <summary>
	/// First and last clone inserted across all kept records; RestoreBoundaryNodes puts the cut
	/// boundary nodes back into these two nodes.
	/// </summary>
	private ZenbeMex.Node lastInserted;
	private ZenbeMex.Node firstInserted;
	private bool skipRecord;
	/// <summary>
	/// Neighbours of the current record's clones, captured by CloneTemplate so RemoveCurrentRecord
	/// can delete exactly that record.
	/// </summary>
	private ZenbeMex.Node beforeRecord;
	private ZenbeMex.Node afterRecord;
	private INodeReplacer nodeReplacer;
	private INodeReplacer cloneReplacer;
	private RegionCallbacks callbacks;
	/// <summary>
	/// Set on the parent while UpdateOwnerField re-evaluates the owner field, so the parent skips
	/// every field it would otherwise resolve in that pass.
	/// </summary>
	private bool isReprocessing;
	/// <summary>
	/// Set by MarkOwnerForUpdate when an event handler changed a field inside a region that has an
	/// owner field.
	/// </summary>
	private bool needsOwnerUpdate;
	private readonly ZenbeMex.Fields.Field ownerField;
	private readonly ZenbeMex.MailMerging.MailMerge mailMerge;
	private readonly System.Collections.Generic.List<ZenbeMex.Node> trailingNodes = new System.Collections.Generic.List<ZenbeMex.Node>();
	private readonly System.Collections.Generic.List<ZenbeMex.Node> leadingNodes = new System.Collections.Generic.List<ZenbeMex.Node>();
	private readonly System.Collections.Generic.List<ZenbeMex.Tables.Row> candidateRows = new System.Collections.Generic.List<ZenbeMex.Tables.Row>();
	private readonly System.Collections.Generic.List<ZenbeMex.Node> templateNodes = new System.Collections.Generic.List<ZenbeMex.Node>();
	/// <summary>
	/// Whole-document region spanning the first through last section; ComputeBounds is not run, so
	/// the boundaries and parentTable stay null.
	/// </summary>
	internal RegionMerger (ZenbeMex.Document document) {
		regionName = string.Empty;
		firstNode = document.FirstSection;
		lastNode = document.LastSection;
		mailMerge = document.MailMerge;
		startField = null;
		endField = null;
	}
	internal RegionMerger (string name, ZenbeMex.Fields.Field start, ZenbeMex.Fields.Field end, ZenbeMex.Fields.Field owner) {
		ownerField = owner;
		regionName = name;
		// mailMerge must be assigned before ComputeBounds, which reads its options.
		mailMerge = start.fewc().MailMerge;
		this.ComputeBounds(start, end);
		startField = start;
		endField = end;
	}
	/// <summary>
	/// Two regions overlap only when both may use whole rows (or whole-paragraph mode is on for the
	/// first one) and one of their four end nodes coincides, e.g. two row regions built on the same
	/// table row.
	/// </summary>
	internal static bool RegionsOverlap(RegionMerger first, RegionMerger second) {
		if (!CanShareRows(first, second)) {
			return false;
		}
		return ShareBoundary(first, second);
	}
	private static bool CanShareRows(RegionMerger first, RegionMerger second) {
		if (first.mailMerge.UseWholeParagraphAsRegion) {
			return true;
		}
		return IsRowRegion(first) && IsRowRegion(second);
	}
	private static bool IsRowRegion(RegionMerger region) {
		return region.firstNode is ZenbeMex.Tables.Row && region.lastNode is ZenbeMex.Tables.Row;
	}
	/// <summary>
	/// Only identity of the end nodes counts; a region lying wholly inside another without touching
	/// its ends returns false.
	/// </summary>
	private static bool ShareBoundary(RegionMerger first, RegionMerger second) {
		if (first.firstNode == second.firstNode) {
			return true;
		}
		if (first.firstNode == second.lastNode) {
			return true;
		}
		if (first.lastNode == second.firstNode) {
			return true;
		}
		if (first.lastNode == second.lastNode) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// Worked count: a source with three records runs the loop three times, taking recordIndex from
	/// -1 to 2, so Merge returns 3; an empty source returns 0.
	/// </summary>
	internal int Merge(IAttributeSet source, IAttributeSet[] parents, bool nested) {
		dataSource = source;
		parentSources = parents;
		processNested = nested;
		this.recordIndex = -1;
		isExhausted = false;
		// Null for a top-level region, so the combined replacers then hold only this region's own
		// entries.
		INodeReplacer parentReplacer = this.parentRegion ?.nodeReplacer;
		nodeReplacer = ObserverList.Combine(new INodeReplacer[] { parentReplacer, new RegionContext(this) });
		cloneReplacer = ObserverList.Combine(new INodeReplacer[] { parentReplacer, mailMerge.fgqf() });
		this.MergeRecords ();
		// Cleared so the next Merge call cannot see cached lookups or a source from this run.
		sourceCache = null;
		this.currentSource = null;
		return this.recordIndex + 1;
	}
	private void SetParent(RegionMerger parent) {
		this.parentRegion = parent;
	}
	internal string GetName() {
		return regionName;
	}
	internal ZenbeMex.Fields.Field GetStartField() {
		return startField;
	}
	internal ZenbeMex.Fields.Field GetEndField() {
		return endField;
	}
	internal bool HasBounds() {
		if (firstNode != null) {
			return lastNode != null;
		}
		return false;
	}
	/// <summary>
	/// A field for which fewp() is true leaves the bounds as they were. Otherwise the two fields
	/// must sit in paragraphs with the same parent, giving a paragraph or inline range, or in cells
	/// whose fgyy() results are the same node, giving one whole row; any other layout throws with
	/// the region name.
	/// </summary>
	private void ComputeBounds(ZenbeMex.Fields.Field start, ZenbeMex.Fields.Field end) {
		if (start.fewp () || end.fewp ()) {
			return;
		}
		if (start.Start.fgyy ().NodeType != ZenbeMex.NodeType.Paragraph || end.Start.fgyy ().NodeType != ZenbeMex.NodeType.Paragraph) throw new System.InvalidOperationException (StringTable2.Lookup (-2076971338));
		ZenbeMex.Paragraph startParagraph = (ZenbeMex.Paragraph) start.End.fgyy ();
		ZenbeMex.Paragraph endParagraph = (ZenbeMex.Paragraph) end.Start.fgyy ();
		ZenbeMex.CompositeNode startParent = startParagraph.fgyy ();
		ZenbeMex.CompositeNode endParent = endParagraph.fgyy ();
		if (startParent == endParent) {
			bool startHasContent = HasVisibleContentBeside ((ZenbeMex.Fields.FieldChar) start.End);
			bool endHasContent = HasVisibleContentBeside ((ZenbeMex.Fields.FieldChar) end.Start);
			// Example: start paragraph P1 is directly followed by end paragraph P2 and both hold
			// only their fields; excluding them would give firstNode = P2 and lastNode = P1, an
			// inverted range, so both are treated as having content and kept.
			if (!startHasContent && !endHasContent && start.End.ParentNode.NextSibling == end.Start.ParentNode) {
				startHasContent = true;
				endHasContent = true;
			}
			bool excludeFieldParagraphs = mailMerge.fgqh () || !mailMerge.UseWholeParagraphAsRegion;
			// A paragraph that holds only a region field is dropped from the region when exclusion
			// applies; otherwise the paragraph itself is a region end.
			this.firstNode = excludeFieldParagraphs && !startHasContent ? startParagraph.NextSibling : startParagraph;
			lastNode = excludeFieldParagraphs && !endHasContent ? endParagraph.PreviousSibling : endParagraph;
			this.leadingBoundary = null;
			trailingBoundary = null;
			if (!mailMerge.UseWholeParagraphAsRegion) {
				// The nodes up to and including the one before the start field are cut off later
				// by ExtractTemplate and restored into the first clone.
				if (startParagraph == this.firstNode) {
					this.leadingBoundary = start.Start.PreviousSibling;
				}
				if (endParagraph == lastNode) trailingBoundary = end.End.NextSibling;
				// Both fields in one paragraph: the region becomes the inline nodes between the
				// start field's end char and the end field's start char, with no boundary nodes.
				if (startParagraph == endParagraph) {
					this.firstNode = start.End.NextSibling;
					lastNode = end.Start.PreviousSibling;
					this.leadingBoundary = null;
					trailingBoundary = null;
					return;
				}
			}
		} else if (startParent.NodeType == ZenbeMex.NodeType.Cell && endParent.NodeType == ZenbeMex.NodeType.Cell && startParent.fgyy () == endParent.fgyy ()) {
			// The whole row that holds the start paragraph's cell becomes the template, so one row
			// is cloned per record.
			ZenbeMex.Tables.Row row = startParagraph.fhet ().ParentRow;
			this.firstNode = row;
			lastNode = row;
			parentTable = row.ParentTable;
		} else throw new System.InvalidOperationException (string.Format (StringTable2.Lookup (-2076971285), GetName ()));
	}
	/// <summary>
	/// Looks after a field end char or before any other char, following fgyy(forward) until it
	/// returns null, and reports whether any node found is visible content.
	/// </summary>
	private static bool HasVisibleContentBeside(ZenbeMex.Fields.FieldChar fieldChar) {
		bool forward = fieldChar.NodeType == ZenbeMex.NodeType.FieldEnd;
		ZenbeMex.Node node = fieldChar.fgyy (forward);
		while (node != null) {
			if (NodeUtils.IsVisibleContent (node)) {
				return true;
			}
			node = node.fgyy (forward);
		}
		return false;
	}
	/// <summary>
	/// Bounds are recomputed because the document may have changed since construction. The region
	/// fields are removed, then firstNode through lastNode are detached into templateNodes, leaving
	/// insertionPoint at the node that followed the region.
	/// </summary>
	private void ExtractTemplate() {
		if (this.GetStartField () != null) ComputeBounds (this.GetStartField (), this.GetEndField ());
		RemoveRegionFields (true);
		this.container = firstNode.ParentNode;
		// A region whose first node is already detached yields an empty template, and
		// CloneTemplate then inserts nothing.
		if (this.container == null) {
			return;
		}
		this.insertionPoint = firstNode;
		ZenbeMex.Node current;
		do {
			current = this.insertionPoint;
			if (current == null) {
				// The sibling chain ended before reaching lastNode.
				throw new System.InvalidOperationException (StringTable2.Lookup (-2076974750));
			}
			this.insertionPoint = current.NextSibling;
			// For a single-node region both the leading and the trailing cut apply to the same
			// node.
			ZenbeMex.Node leadingEnd = current == firstNode ? this.leadingBoundary : null;
			ZenbeMex.Node trailingStart = current == lastNode ? trailingBoundary : null;
			if (leadingEnd != null) {
				// Children from the first child through leadingEnd are moved out, so the template
				// paragraph starts after the start field; RestoreBoundaryNodes puts them back
				// once.
				for (ZenbeMex.Node child = ((ZenbeMex.CompositeNode) current).FirstChild; child != null; child = child.NextSibling) {
					leadingNodes.Add (child);
					if (child == leadingEnd) {
						break;
					}
				}
				foreach (ZenbeMex.Node node in leadingNodes) node.Remove ();
			}
			if (trailingStart != null) {
				for (ZenbeMex.Node child = trailingStart; child != null; child = child.NextSibling) {
					trailingNodes.Add (child);
				}
				foreach (ZenbeMex.Node node in trailingNodes) node.Remove ();
			}
			current.Remove ();
			templateNodes.Add (current);
		} while (current != lastNode);
		// A region that ran to the end of a Body leaves no node to insert before, so a temporary
		// empty paragraph is appended.
		addedPlaceholder = container.NodeType == ZenbeMex.NodeType.Body && this.insertionPoint == null;
		if (addedPlaceholder) {
			this.insertionPoint = new ZenbeMex.Paragraph (container.fgza ());
			container.InsertAfter (this.insertionPoint, container.LastChild);
		}
	}
	/// <summary>
	/// Boundary content is restored only once, into the first and last clones of all records, so it
	/// appears once around the merged output; with no kept record (firstInserted null) it is not
	/// put back.
	/// </summary>
	private void RestoreBoundaryNodes() {
		if (leadingNodes.Count > 0 && firstInserted != null) {
			ZenbeMex.CompositeNode target = (ZenbeMex.CompositeNode) firstInserted;
			ZenbeMex.Node previous = null;
			foreach (ZenbeMex.Node node in leadingNodes) {
				// InsertAfter with the previous node keeps the leading nodes in their original
				// order.
				previous = target.InsertAfter (node, previous);
			}
		}
		if (trailingNodes.Count > 0 && lastInserted != null) {
			ZenbeMex.CompositeNode target = (ZenbeMex.CompositeNode) lastInserted;
			foreach (ZenbeMex.Node node in trailingNodes) target.AppendChild (node);
		}
		UpdateOwnerField ();
	}
	/// <summary>
	/// Called with atStart true from ExtractTemplate and false from Finish; the flag decides
	/// whether the field's paragraph may also be removed.
	/// </summary>
	private void RemoveRegionFields(bool atStart) {
		if (this.GetStartField () != null) {
			RemoveRegionField (this.GetStartField (), (ZenbeMex.Fields.FieldChar) this.GetStartField().Start, atStart);
			RemoveRegionField (this.GetEndField (), (ZenbeMex.Fields.FieldChar) this.GetEndField().End, atStart);
		}
	}
	private void RemoveRegionField(ZenbeMex.Fields.Field field, ZenbeMex.Fields.FieldChar fieldChar, bool atStart) {
		// Nothing is done when the char's paragraph is no longer in the tree.
		if (fieldChar.ParentNode.ParentNode == null) {
			return;
		}
		// The paragraph is read from the field char before the field is removed; it is a candidate
		// when fgqh() is true, or when finishing an unmerged region outside whole-paragraph mode.
		ZenbeMex.Paragraph paragraph = mailMerge.fgqh () || !atStart && !mailMerge.UseWholeParagraphAsRegion ? (fieldChar.ParentNode as ZenbeMex.Paragraph) : null;
		field.Remove ();
		if(paragraph!=null&&this.CanRemoveParagraph(paragraph)) {
			paragraph.Remove();
		}
	}
	/// <summary>
	/// A paragraph that passes fhgc() is always kept. In inline mode inside a parent region, the
	/// parent's first or last clone is also kept when the parent will restore visible boundary
	/// content into it.
	/// </summary>
	private bool CanRemoveParagraph(ZenbeMex.Paragraph paragraph) {
		if (paragraph.fhgc ()) {
			return false;
		}
		if (mailMerge.UseWholeParagraphAsRegion) {
			return true;
		}
		if (this.parentRegion == null) {
			return true;
		}
		if (this.parentRegion.firstInserted == paragraph && ContainsVisibleContent (this.parentRegion.leadingNodes)) {
			return false;
		}
		if (this.parentRegion.lastInserted == paragraph && ContainsVisibleContent (this.parentRegion.trailingNodes)) {
			return false;
		}
		return true;
	}
	private static bool ContainsVisibleContent(System.Collections.Generic.IEnumerable<ZenbeMex.Node> nodes) {
		foreach (ZenbeMex.Node node in nodes) {
			if (NodeUtils.IsVisibleContent (node)) {
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Runs on a region that gets no data. fgzw() on the first node ends it early; otherwise the
	/// content goes through dmsg() in whole-paragraph or table mode, or through NodeFilterBase.cbwf
	/// between the two fields, and the fields are removed afterwards.
	/// </summary>
	internal void Finish() {
		if (firstNode.fgzw ()) {
			return;
		}
		if (mailMerge.UseWholeParagraphAsRegion || this.IsTableRegion ()) {
			dmsg ();
		} else {
			NodeFilterBase.cbwf (GetStartField().End, false, GetEndField().Start, false, FilterOptions.None);
		}
		if (this.IsTableRegion ()) {
			tableEmptied = true;
		}
		RemoveRegionFields (false);
	}
	/// <summary>
	/// The template is extracted only when the first active record is seen, so a source with no
	/// records leaves the region in place for Finish (when fgqg() allows it). Each record gets a
	/// fresh clone that MergeRecord evaluates. The builder calls before and after the loop come in
	/// matching pairs.
	/// </summary>
	private void MergeRecords() {
		bool extracted = false;
		callbacks = new RegionCallbacks (this);
		FieldBuilder2 builder = new FieldBuilder2 (mailMerge.fgqn (), mailMerge.fgqo (), callbacks);
		builder.cjma ();
		builder.cjmo ().etyr (this);
		builder.cjmj ().bdgv(this);
		while (dataSource.IsActive ()) {
			if (!extracted) {
				ExtractTemplate ();
				extracted = true;
			}
			this.recordIndex += 1;
			ResetRecordState ();
			var nodes = CloneTemplate ();
			MergeRecord (nodes, builder);
		}
		RestoreBoundaryNodes ();
		builder.cjmo ().etys (this);
		builder.cjmj ().bdgw (this);
		builder.cjmc ();
		RemoveEmptyRows ();
		// With no records nothing was extracted, so there is no placeholder to remove.
		if (extracted) {
			RemovePlaceholder ();
		} else if (mailMerge.fgqg ()) {
			Finish ();
		}
		mailMerge.fgqn ().fcvw ();
		callbacks = null;
	}
	internal virtual bool IsFinished() {
		return false;
	}
	/// <summary>
	/// A new scanner per record keeps nested region tracking from leaking between records. SKIPIF
	/// sets skipRecord while builder.cjma evaluates the clones.
	/// </summary>
	private void MergeRecord(System.Collections.Generic.IList<ZenbeMex.Node> nodes, FieldBuilder2 builder) {
		this.scanner = new MergeFieldScanner ();
		this.skipRecord = false;
		builder.cjma (nodes);
		if (this.skipRecord) {
			builder.cjmb (nodes);
			RemoveCurrentRecord ();
			// If removing the record detached firstInserted, no kept record exists yet, so both
			// markers are cleared and the next record starts them again; otherwise the previous
			// record's last node becomes lastInserted.
			if (firstInserted.ParentNode == null) {
				this.SetFirstInserted (null);
				this.SetLastInserted (null);
			} else {
				this.SetLastInserted (beforeRecord);
			}
			this.skippedCount++;
		} else {
			CollectRow (nodes);
			RemoveNestedEmptyTables ();
		}
		builder.cjms ().arxs ();
		// The sequence evaluator is cleared after each record.
		object sequence = builder.cjmj ().bdgv (typeof (SequenceFieldEvaluator));
		if(sequence!=null){
			((SequenceFieldEvaluator) sequence).ClearSequence ();
		}
	}
	/// <summary>
	/// Only nested merges remove the empty tables found by this record's scanner.
	/// </summary>
	private void RemoveNestedEmptyTables() {
		if (!processNested) return;
		scanner.Finish ();
		RemoveEmptyTables (mailMerge, scanner.GetEntries ());
	}
	/// <summary>
	/// A table is removed only when every given region in it that has bounds emptied it. Example:
	/// emptied region A then non-emptied B in one table: A adds the table to toRemove, and B calls
	/// ehtt on toRemove and adds it to kept. In the reverse order, A's add is guarded by kept.ehts.
	/// </summary>
	internal static void RemoveEmptyTables(ZenbeMex.MailMerging.MailMerge merge, System.Collections.Generic.IEnumerable<RegionMerger> regions) {
		if (!merge.fgql ()) {
			return;
		}
		UniqueSet<ZenbeMex.Tables.Table> toRemove = new UniqueSet<ZenbeMex.Tables.Table> ();
		UniqueSet<ZenbeMex.Tables.Table> kept = new UniqueSet<ZenbeMex.Tables.Table> ();
		foreach (RegionMerger region in regions) {
			if (region.IsTableRegion () && region.HasBounds ()) {
				ZenbeMex.Tables.Table table = region.parentTable;
				if (!table.fgzw ()) {
					if (region.tableEmptied) {
						if (!kept.ehts (table)) {
							toRemove.Add (table);
						}
					} else {
						toRemove.ehtt (table);
						kept.Add (table);
					}
				}
			}
		}
		foreach (ZenbeMex.Tables.Table emptyTable in toRemove) {
			emptyTable.Remove ();
		}
	}
	private void CollectRow(System.Collections.Generic.IList<ZenbeMex.Node> nodes) {
		if (!mailMerge.fgqj () || !IsTableRegion ()) {
			return;
		}
		// A table region's template is its single row, so the first clone is that record's row.
		candidateRows.Add((ZenbeMex.Tables.Row) nodes[0]);
	}
	private void RemoveEmptyRows() {
		if (!mailMerge.fgqj () || !IsTableRegion ()) {
			return;
		}
		// Starts true, so a region that collected no rows also counts as emptied.
		bool allRemoved = true;
		foreach (ZenbeMex.Tables.Row row in candidateRows) {
			if(IsRowEmpty(row)){
				row.Remove();
			} else {
				allRemoved = false;
			}
		}
		tableEmptied = allRemoved;
	}
	/// <summary>
	/// A row is empty when no paragraph in any of its cells passes fhgc().
	/// </summary>
	private static bool IsRowEmpty(ZenbeMex.Tables.Row row) {
		foreach(ZenbeMex.Node cell in row.Cells){
			if(!IsCellEmpty((ZenbeMex.Tables.Cell) cell)){
				return false;
			}
		}
		return true;
	}
	private static bool IsCellEmpty(ZenbeMex.Tables.Cell cell) {
		foreach(ZenbeMex.Node paragraph in cell.Paragraphs){
			if(((ZenbeMex.Paragraph) paragraph).fhgc()){
				return false;
			}
		}
		return true;
	}
	/// <summary>
	/// Deletes the siblings strictly between beforeRecord and afterRecord, or from after
	/// beforeRecord to the container's end when afterRecord is null; a null beforeRecord means the
	/// range starts at the first child.
	/// </summary>
	private void RemoveCurrentRecord() {
		ZenbeMex.Node first, last;
		if(afterRecord!=null){
			first = beforeRecord!=null?beforeRecord.NextSibling:afterRecord.ParentNode.FirstChild;
			last = afterRecord.PreviousSibling;
			// The record inserted no nodes.
			if(first==afterRecord){
				return;
			}
		} else {
			first = beforeRecord!=null?beforeRecord.NextSibling:GetContainer().FirstChild;
			last = GetContainer().LastChild;
		}
		ZenbeMex.Node next = first;
		while(next!=null){
			ZenbeMex.Node node = next;
			// The next node is taken before the current one is removed, and the walk stops after
			// last.
			next = next == last ? null : next.NextSibling;
			node.Remove();
		}
	}
	private void ResetRecordState() {
		if (this.conditionalState != null) {
			this.conditionalState.efnr ();
		}
		if (sourceCache!=null) {
			sourceCache.cpsf();
		}
	}
	/// <summary>
	/// Returns the merge field behind a field, or null for locked fields, non-merge fields, or when
	/// markers.avsa() is true and the value cannot be resolved or is absent.
	/// </summary>
	private ZenbeMex.Fields.Field GetMergeField(ZenbeMex.Fields.Field field) {
		if (FieldTypes.IsLockedFieldToSkip (field)) {
			return null;
		}
		IFieldMarkers markers = ZenbeMex.Fields.FieldMergeField.ffgy (field);
		if (markers == null) {
			return null;
		}
		ZenbeMex.Fields.FieldMergeField mergeField = ZenbeMex.Fields.FieldMergeField.ffgy (markers);
		if (markers.avsa ()) {
			if (this.ResolveValue (mergeField) == null) {
				return null;
			}
			if (!hasValue) {
				return null;
			}
		}
		return mergeField;
	}
	/// <summary>
	/// ResolveValue runs first so currentSource and currentFieldName are ready for the args. When
	/// fgqb(args) returns true the field is updated and the owning region is flagged for
	/// re-evaluation.
	/// </summary>
	internal bool RaiseFieldMerging(ZenbeMex.Fields.FieldMergeField field, out ZenbeMex.MailMerging.FieldMergingArgs args) {
		object value = this.ResolveValue (field);
		args = new ZenbeMex.MailMerging.FieldMergingArgs (mailMerge.fgqn (), currentSource.Label, GetRecordIndex (), field, currentFieldName, field.FieldNameNoPrefix, value);
		if (mailMerge.fgqb (args)) {
			this.UpdateField (args.Field);
		}
		return hasValue;
	}
	internal bool RaiseImageFieldMerging(ZenbeMex.Fields.FieldMergeField field, out ZenbeMex.MailMerging.ImageFieldMergingArgs args) {
		object value = this.ResolveValue (field);
		args = new ZenbeMex.MailMerging.ImageFieldMergingArgs (mailMerge.fgqn (), currentSource.Label, GetRecordIndex (), field, currentFieldName, field.FieldNameNoPrefix, value, field.ffhb (), field.ffhc ());
		if (mailMerge.fgqb (args)) {
			this.UpdateField (args.Field);
		}
		return hasValue;
	}
	private void UpdateField(ZenbeMex.Fields.Field field) {
		field.fewr ().chim ();
		MarkOwnerForUpdate ();
	}
	/// <summary>
	/// Walks up from this region to the nearest one with an owner field; RestoreBoundaryNodes of
	/// that region later re-evaluates the owner field.
	/// </summary>
	private void MarkOwnerForUpdate() {
		RegionMerger owner = FindOwningRegion ();
		if (owner == null) {
			return;
		}
		owner.needsOwnerUpdate = true;
	}
	private void UpdateOwnerField() {
		if (!needsOwnerUpdate) {
			return;
		}
		// Relies on parentRegion being set, which holds for regions built with an owner field and
		// merged as nested regions.
		this.parentRegion.isReprocessing = true;
		ownerField.fewr ().chin ();
		this.parentRegion.isReprocessing = false;
	}
	private RegionMerger FindOwningRegion() {
		for (RegionMerger region = this; region != null; region = region.parentRegion) {
			if (region.ownerField != null) {
				return region;
			}
		}
		return null;
	}
	/// <summary>
	/// Walks the dotted field name one prefix at a time. Leading parts that
	/// PathHelpers.IsReservedName accepts take the next entry of parentSources; the first other
	/// part switches to child lookups through WithFlag, and later reserved parts are looked up as
	/// children too. The walk stops at the last dot, at a failed lookup, or at a child with no
	/// active record.
	/// </summary>
	private object ResolveValue(ZenbeMex.Fields.FieldMergeField field) {
		IAttributeSet source = dataSource;
		this.currentSource = source;
		string fullName = mailMerge.fgqb (field.FieldNameNoPrefix);
		if (fullName == null) {
			return null;
		}
		int prefixEnd = -1;
		string prefix;
		bool exhausted = false;
		bool positional = true;
		int parentIndex = 0;
		while (true) {
			this.currentSource = source;
			// Recomputed each pass, so when the loop breaks the name is whatever follows the last
			// prefix consumed.
			this.currentFieldName = PathHelpers.SkipPrefix (fullName, prefixEnd);
			if (exhausted) {
				break;
			}
			int dot = PathHelpers.FindDotAfter (fullName, prefixEnd);
			if (dot == -1) {
				break;
			}
			prefix = PathHelpers.TakePrefix (fullName, dot);
			MergeSource entry = null;
			// Misses are cached too (entry null), so a failed prefix is not looked up again within
			// the same record.
			if(sourceCache==null||!sourceCache.cpsh(prefix)){
				string part = PathHelpers.SkipPrefix (prefix, prefixEnd);
				if (positional && PathHelpers.IsReservedName (part)) {
					if (parentIndex < parentSources.Length) {
						entry = new MergeSource (parentSources[parentIndex++], false, true);
					}
				} else {
					positional = false;
					IAttributeSet child = source.WithFlag (part, true);
					if (child != null) {
						bool isEmpty = !child.IsActive ();
						entry = new MergeSource (child, isEmpty, false);
					}
				}
				if(sourceCache==null){
					sourceCache = new LookupTable2<MergeSource>(false);
				}
				sourceCache [prefix] = entry;
			} else {
				entry = sourceCache [prefix];
				if(entry!=null){
					// On a cache hit, parentIndex and positional are replayed so uncached parts
					// after it continue from the right state.
					if(entry.IsPositional()){
						parentIndex++;
					} else {
						positional = false;
					}
				}
			}
			if (entry == null) {
				break;
			}
			source = entry.GetSource ();
			exhausted = entry.IsEmpty ();
			prefixEnd = dot;
		}
		object value = null;
		// An exhausted child, or a name the final source lacks, leaves hasValue false and the
		// value null.
		hasValue = !exhausted && this.currentSource.TryGetByName (this.currentFieldName, out value);
		return value;
	}
	/// <summary>
	/// Returns -1 unless the data source is read-only; the ConditionalState is created on first use
	/// and reset for each record by ResetRecordState.
	/// </summary>
	internal int GetOutputIndex() {
		if (!dataSource.IsReadOnly) {
			return -1;
		}
		if (this.conditionalState == null) {
			this.conditionalState = new ConditionalState(mailMerge, dataSource);
		}
		return this.conditionalState.efnq (this.currentSource, this.currentFieldName, hasValue);
	}
	/// <summary>
	/// Used by NEXT and NEXTIF, so several records can fill one clone; when the source has no
	/// active record, isExhausted stops further field results.
	/// </summary>
	private void MoveToNextRecord() {
		if (dataSource.IsActive ()) {
			recordIndex += 1;
			ResetRecordState ();
		} else {
			isExhausted = true;
		}
	}
	/// <summary>
	/// Records the current record's neighbours before inserting, then clones every template node
	/// through cloneReplacer and places each one before insertionPoint, or at the container's end
	/// when there is none.
	/// </summary>
	private System.Collections.Generic.IList<ZenbeMex.Node> CloneTemplate() {
		afterRecord = insertionPoint;
		if (insertionPoint != null) {
			beforeRecord = insertionPoint.PreviousSibling;
		} else if (GetContainer () != null) {
			beforeRecord = GetContainer ().LastChild;
		} else {
			beforeRecord = null;
		}
		System.Collections.Generic.IList<ZenbeMex.Node> clones = new System.Collections.Generic.List<ZenbeMex.Node>();
		foreach (ZenbeMex.Node template in templateNodes) {
			ZenbeMex.Node clone = template.ajiz (true, cloneReplacer);
			if (insertionPoint != null) {
				GetContainer ().InsertBefore (clone, insertionPoint);
			} else {
				GetContainer ().InsertAfter (clone, GetContainer ().LastChild);
			}
			clones.Add (clone);
			// firstInserted is set on the first kept record's first clone; a skipped first record resets it.
			if (firstInserted == null) {
				this.SetFirstInserted (clone);
			}
			this.SetLastInserted (clone);
		}
		return clones;
	}
	private void SetFirstInserted(ZenbeMex.Node node) {
		firstInserted = node;
	}
	private void SetLastInserted(ZenbeMex.Node node) {
		lastInserted = node;
	}
	/// <summary>
	/// The body is brought back to its minimum content after the temporary paragraph goes.
	/// </summary>
	private void RemovePlaceholder() {
		if (addedPlaceholder) {
			ZenbeMex.CompositeNode body = GetContainer ();
			insertionPoint.Remove ();
			((ZenbeMex.Body) body).EnsureMinimum ();
		}
	}
	/// <summary>
	/// Fields are also skipped while the scanner reports an open merge.
	/// </summary>
	private bool ShouldSkipField(ZenbeMex.Fields.Field field) {
		if (field.fewp ()) {
			return true;
		}
		return scanner.HasOpenMerge ();
	}
	/// <summary>
	/// Order matters: reprocessing skips everything first, then the scanner sees every field. A
	/// field the scanner claims is updated only in nested mode with no open merge; any other field
	/// resolves to its merge field when there is one.
	/// </summary>
	ResolvedField IFieldResolver2.Resolve(ZenbeMex.Fields.Field field, ZenbeMex.Fields.Field end) {
		if (isReprocessing) {
			return this.CreateResult (field, cpo.Skip);
		}
		if (scanner.Visit (field, end)) {
			if (!processNested || scanner.HasOpenMerge ()) {
				return this.CreateResult (field, cpo.Skip);
			}
			return new ResolvedField (field, cpo.Update, this.IsUnconditional (field), gco.None);
		}
		if (this.ShouldSkipField (field)) {
			return this.CreateResult (field, cpo.Skip);
		}
		ZenbeMex.Fields.Field mergeField = this.GetMergeField (field);
		if (mergeField != null) {
			return this.CreateResult (mergeField, cpo.Update);
		}
		return this.CreateResult (field, cpo.Update);
	}
	/// <summary>
	/// At a field's end, a nested region with fgqg() set finishes any nested regions under that key
	/// that got no data.
	/// </summary>
	void IFieldResolver2.Resolve(FieldKey key, FieldContext5 context) {
		if (!processNested) {
			return;
		}
		if (context != FieldContext5.End) {
			return;
		}
		if (!mailMerge.fgqg ()) {
			return;
		}
		this.FinishNestedRegions (key);
	}
	/// <summary>
	/// Returns true to claim the end field of a nested region. It then merges that region with the
	/// child source named after it, or finishes it when there is none and fgqg() allows. Example:
	/// parentSources [P] gives the nested region [dataSource, P].
	/// </summary>
	bool IFieldResolver2.Resolve(FieldKey key) {
		ZenbeMex.Fields.Field field = key.chis ();
		if (field.Type != ZenbeMex.Fields.FieldType.FieldMergeField) {
			return false;
		}
		ZenbeMex.Fields.FieldMergeField mergeField = (ZenbeMex.Fields.FieldMergeField) field;
		if (!mergeField.ffhe ()) {
			return false;
		}
		RegionMerger nested = this.FindNestedRegion (mergeField);
		if (nested == null) {
			return false;
		}
		// After the source ran out the end field is still claimed, but no nested merge runs.
		if (isExhausted) {
			return true;
		}
		nested.SetParent (this);
		IAttributeSet childSource = dataSource.WithFlag (nested.GetName (), false);
		if (childSource != null) {
			IAttributeSet[] parents = new IAttributeSet [this.parentSources.Length + 1];
			parentSources.CopyTo (parents, 1);
			parents [0] = dataSource;
			nested.Merge (childSource, parents, true);
		} else if (mailMerge.fgqg ()) {
			nested.Finish ();
		}
		return true;
	}
	/// <summary>
	/// Depth-first; it stops descending below the first key that finishes a region.
	/// </summary>
	private void FinishNestedRegions(FieldKey key) {
		if (this.TryFinishNestedRegion (key)) {
			return;
		}
		foreach (FieldKey child in key) {
			this.FinishNestedRegions (child);
		}
	}
	private bool TryFinishNestedRegion(FieldKey key) {
		ZenbeMex.Fields.Field field = key.chis ();
		if (field.Type != ZenbeMex.Fields.FieldType.FieldMergeField) {
			return false;
		}
		ZenbeMex.Fields.FieldMergeField mergeField = (ZenbeMex.Fields.FieldMergeField) field;
		if (!mergeField.ffhe ()) {
			return false;
		}
		RegionMerger nested = this.FindNestedRegion (mergeField);
		if (nested == null) {
			return false;
		}
		nested.Finish ();
		return true;
	}
	/// <summary>
	/// Regions are matched by identity of their end field with the given merge field, after the
	/// scanner is finished.
	/// </summary>
	private RegionMerger FindNestedRegion(ZenbeMex.Fields.FieldMergeField field) {
		scanner.Finish ();
		foreach (RegionMerger region in scanner.GetEntries ()) {
			if (region.GetEndField () == field) {
				return region;
			}
		}
		return null;
	}
	/// <summary>
	/// A skipped field is never marked unconditional.
	/// </summary>
	private ResolvedField CreateResult(ZenbeMex.Fields.Field field, cpo action) {
		gco cleanup = ShouldRemoveUnused (field) ? gco.RemoveIfEmpty : gco.None;
		return new ResolvedField (field, action, action != cpo.Skip && this.IsUnconditional (field), cleanup);
	}
	/// <summary>
	/// Requires bny.ambf to accept the cleanup options. The listed types are never cleaned; any
	/// other type qualifies when its category is non-zero and it is not a page-number field.
	/// </summary>
	private bool ShouldRemoveUnused(ZenbeMex.Fields.Field field) {
		if (!bny.ambf (mailMerge.CleanupOptions)) {
			return false;
		}
		switch (field.Type) {
		case ZenbeMex.Fields.FieldType.FieldPrintDate:
		case ZenbeMex.Fields.FieldType.FieldDate:
		case ZenbeMex.Fields.FieldType.FieldTime:
		case ZenbeMex.Fields.FieldType.FieldFormula:
		case ZenbeMex.Fields.FieldType.FieldInclude:
		case ZenbeMex.Fields.FieldType.FieldLink:
		case ZenbeMex.Fields.FieldType.FieldBarcode:
		case ZenbeMex.Fields.FieldType.FieldSection:
		case ZenbeMex.Fields.FieldType.FieldIncludeText:
		case ZenbeMex.Fields.FieldType.FieldNoteRef:
		case ZenbeMex.Fields.FieldType.FieldHyperlink:
		case ZenbeMex.Fields.FieldType.FieldDisplayBarcode:
		case ZenbeMex.Fields.FieldType.FieldMergeBarcode:
			return false;
		default:
			return FieldTypes.GetFieldCategory (field.Type) != 0 && !FieldTypes.IsPageNumberField (field.Type);
		}
	}
	/// <summary>
	/// Off unless UnconditionalMergeFieldsAndRegions is set; the listed record and merge types
	/// always qualify, and other fields only when they resolve to a merge field.
	/// </summary>
	private bool IsUnconditional(ZenbeMex.Fields.Field field) {
		if (!mailMerge.UnconditionalMergeFieldsAndRegions) {
			return false;
		}
		switch (field.Type) {
		case ZenbeMex.Fields.FieldType.FieldNext:
		case ZenbeMex.Fields.FieldType.FieldNextIf:
		case ZenbeMex.Fields.FieldType.FieldSkipIf:
		case ZenbeMex.Fields.FieldType.FieldMergeRec:
		case ZenbeMex.Fields.FieldType.FieldMergeField:
		case ZenbeMex.Fields.FieldType.FieldIncludeText:
		case ZenbeMex.Fields.FieldType.FieldMergeSeq:
		case ZenbeMex.Fields.FieldType.FieldAddressBlock:
		case ZenbeMex.Fields.FieldType.FieldGreetingLine:
			return true;
		default:
			return this.GetMergeField (field) != null;
		}
	}
	FieldResult IFieldResolver.axmw(ZenbeMex.Fields.Field field) {
		if (isExhausted) {
			return null;
		}
		switch (field.Type) {
		case ZenbeMex.Fields.FieldType.FieldNext:
			MoveToNextRecord ();
			return hmo.bqpe;
		case ZenbeMex.Fields.FieldType.FieldNextIf:
			FieldResult nextResult = ((ZenbeMex.Fields.FieldNextIf) field).ffhh ();
			// The record advances only when avqb() is false and avpz() is true on the NEXTIF
			// result.
			if (!nextResult.avqb () && nextResult.avpz ()) {
				MoveToNextRecord ();
			}
			return nextResult;
		case ZenbeMex.Fields.FieldType.FieldSkipIf:
			FieldResult skipResult = ((ZenbeMex.Fields.FieldSkipIf) field).ffjx ();
			if (!skipResult.avqb () && skipResult.avpz ()) {
				skipRecord = true;
			}
			return skipResult;
		case ZenbeMex.Fields.FieldType.FieldMergeRec:
			// Example: recordIndex 4 with one skipped record gives MERGEREC 5 and MERGESEQ 4.
			return new ryi (this.recordIndex + 1);
		case ZenbeMex.Fields.FieldType.FieldMergeSeq:
			return new ryi (this.recordIndex - skippedCount + 1);
		default:
			return null;
		}
	}
	/// <summary>
	/// Merge fields get this merger as their context, and address-block or greeting-line fields get
	/// the raw data source.
	/// </summary>
	object IFieldResolver.axmx(ZenbeMex.Fields.Field field) {
		if (isExhausted) {
			return null;
		}
		if (field.Type == ZenbeMex.Fields.FieldType.FieldMergeField) {
			return this;
		}
		switch (field.Type) {
		case ZenbeMex.Fields.FieldType.FieldAddressBlock:
		case ZenbeMex.Fields.FieldType.FieldGreetingLine:
			return this.dataSource;
		default:
			return null;
		}
	}
	/// <summary>
	/// A value taken from another source (parent or child) reports 1; values from this region's
	/// source report the zero-based recordIndex.
	/// </summary>
	private int GetRecordIndex() {
		if (this.currentSource != dataSource) {
			return 1;
		}
		return this.recordIndex;
	}
	private bool IsTableRegion() {
		return parentTable != null;
	}
	/// <summary>
	/// The insertion point's actual parent is preferred, since it may differ from the container
	/// saved at extraction.
	/// </summary>
	private ZenbeMex.CompositeNode GetContainer() {
		if (insertionPoint == null) {
			return this.container;
		}
		return insertionPoint.ParentNode;
	}
	private sealed partial class MergeSource {
		private readonly IAttributeSet source;
		private readonly bool isEmpty;
		private readonly bool isPositional;
		internal MergeSource(IAttributeSet source, bool isEmpty, bool isPositional) {
			this.source = source; this.isEmpty = isEmpty; this.isPositional = isPositional;
		}
	}
	private sealed partial class RegionContext : INodeReplacer {
		[ZenbeMex.XAttr.Link]
		private readonly RegionMerger region;
		public RegionContext(RegionMerger region) {
			this.region = region;
		}
	}
	private sealed partial class RegionCallbacks : ContentCleaner {
		private readonly RegionMerger owner;
		internal RegionCallbacks(RegionMerger owner) {
			this.owner = owner;
		}
	}
}
/// <summary>
/// Holds one item inline and allocates a Queue only once a second item arrives. count is 0 or 1 for
/// inline storage and 2 for queue mode, and stays 2 once the queue exists.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
internal struct SingleOrQueue<T>
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private byte count;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private T single;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private System.Collections.Generic.Queue<T> queue;
	public readonly int Count()
	{
		// In queue mode the real size is the queue's count, which can fall to 0 while count stays
		// 2.
		if (count >= 2)
		{
			return queue.Count;
		}
		return count;
	}
	public void Add(T item)
	{
		switch (this.count)
		{
		case 0:
			this.single = item;
			count = 1;
			return;
		case 1:
			(this.queue ?? (this.queue = new System.Collections.Generic.Queue<T>())).Enqueue(this.single);
			this.single = default(T);
			count = 2;
			break;
		}
		this.queue.Enqueue(item);
	}
	public bool TryTake([BoolFlag(false)] out T item)
	{
		byte b = this.count;
		if (b != 0)
		{
			// In queue mode the take is delegated to BitArrayUtil.fbvo on the queue.
			if (b != 1)
			{
				return BitArrayUtil.fbvo(this.queue, out item);
			}
			item = this.single;
			this.single = default(T);
			count = 0;
			return true;
		}
		item = default(T);
		return false;
	}
}
/// <summary>
/// Record carrying two 32-bit counters; the drawing id is not stored here but read and written
/// through base.cqrs().
/// </summary>
internal sealed class PageDimensions : RecordBase2
{
	private int shapeCount;
	private int lastShapeId;
	internal PageDimensions()
		: base(ClientDataKind.Dg, 0)
	{
	}
	public override string ToString()
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		stringBuilder.AppendFormat(StringTable2.Lookup(-2076329179), base.ToString());
		stringBuilder.AppendFormat(StringTable2.Lookup(-2076329149), shapeCount, lastShapeId);
		return stringBuilder.ToString();
	}
	internal int GetDrawingId()
	{
		return base.cqrs().brap();
	}
	internal void SetDrawingId(int value)
	{
		base.cqrs().brao(value);
	}
	internal int GetShapeCount()
	{
		return shapeCount;
	}
	internal void SetShapeCount(int value)
	{
		this.shapeCount = value;
	}
	internal int GetLastShapeId()
	{
		return this.lastShapeId;
	}
	internal void SetLastShapeId(int value)
	{
		this.lastShapeId = value;
	}
	/// <summary>
	/// Reads shapeCount then lastShapeId, the order Serialize writes them; changing one without the
	/// other breaks round trips.
	/// </summary>
	protected override void Deserialize(System.IO.BinaryReader reader)
	{
		this.shapeCount = reader.ReadInt32();
		this.lastShapeId = reader.ReadInt32();
	}
	protected override void Serialize(RecordWriter6 writer)
	{
		writer.etbe(this.shapeCount);
		writer.etbe(this.lastShapeId);
	}
}
