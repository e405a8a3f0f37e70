/*
 * Writes a document's tracked insertions and deletions as markup through the OdtWriter's content
 * writer. ExportStory opens a container element and walks the revision list by index. It hands
 * each accepted revision to WriteChangedRegion, which writes the change info and, for deletions,
 * replays the deleted content. AdvanceThroughRegion then consumes the following revisions that
 * belong to the same region and returns the last index it used. OpenRevisionScope,
 * CloseRevisionScope and TryWriteDeletedNode write inline markers for single nodes. Every id comes
 * from the writer's frame depth counter, and the writer's IsInFrame flag and save mode are set
 * around replays.
 */
using System;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;

internal sealed class RevisionExporter
{
	private readonly OdtWriter writer;
	/// <summary>
	/// Only its ahcf() is called, and only before content is replayed.
	/// </summary>
	private readonly IdProvider idProvider;

	internal RevisionExporter(OdtWriter writer, IdProvider idProvider)
	{
		this.writer = writer;
		this.idProvider = idProvider;
	}

	internal void ExportStory(Story story)
	{
		// Warnings are issued even when nothing is exported below.
		this.WarnUnsupportedRevisions();
		if (!this.ShouldExportChanges(story)) return;
		// Resetting the depth counter makes the change ids of this pass count from 1. The reset
		// after the loop means that inline markers from OpenRevisionScope or TryWriteDeletedNode
		// written after this export count from 1 again. So, for the same section index, the n-th
		// id of each pass is the same string.
		writer.SetFrameDepth(0);
		MarkupWriter markup = writer.GetContentWriter();
		markup.brdo(StringTable.cgza(1247321404));
		markup.eycp(StringTable.cgza(1247321369), writer.GetDocument().fdfb().cwit ? StringTable.cgza(1247031850) : StringTable.cgza(1247031870));
		RevisionCollection revisions = writer.GetDocument().Revisions;
		int index = 0;
		for (; index < revisions.Count; ) {
			// When this revision and the next share a parent node, only the second of the pair is
			// handled. For example, at index 2 with revisions 2 and 3 on one node, index becomes
			// 3.
			if (SharesParentWithNext(revisions, index)) index++;
			Revision revision = revisions[index];
			// Format, move and style-definition revisions were reported as data loss and are not
			// exported.
			if (IsUnsupported(revision)) {
				index++;
				continue;
			}
			CompositeNode container = GetRevisionContainer(revision);
			if (this.ShouldSkip(revision, container, story)) {
				index++;
				continue;
			}
			// WriteChangedRegion returns the last index its region consumed, so the increment
			// moves past the whole region. For example, a deletion spanning revisions 4 to 6
			// returns 6, and the loop resumes at 7.
			index = this.WriteChangedRegion(story, revision, index, container);
			index++;
		}
		markup.brdp(StringTable.cgza(1247321404));
		writer.SetFrameDepth(0);
	}

	private void WarnUnsupportedRevisions()
	{
		var enumerator = writer.GetDocument().Revisions.GetEnumerator();
		while (enumerator.MoveNext()) {
			Revision revision = enumerator.Current;
			if (!IsUnsupported(revision)) continue;
			// Issues one warning per unsupported revision, carrying that revision's type code.
			string message = string.Format(StringTable.cgza(1247321344), DocumentCodeTables.RevisionTypeToCode(revision.RevisionType));
			writer.WarnIf(WarningType.DataLoss, message, true);
		}
	}

	private int WriteChangedRegion(Story story, Revision revision, int index, CompositeNode container)
	{
		MarkupWriter markup = writer.GetContentWriter();
		string changeId = this.NextChangeId();
		markup.brdo(StringTable.cgza(1247321265));
		// The same fresh id is written to two attributes of the region element.
		markup.eycp(StringTable.cgza(1247325838), changeId);
		markup.eycp(StringTable.cgza(1247321247), changeId);
		RevisionType revisionType = revision.RevisionType;
		// Any other revision type leaves the region element without a change body and leaves index
		// unchanged.
		switch (revisionType) {
			case RevisionType.Insertion:
				index = this.WriteInsertion(revision, index, story);
				break;
			case RevisionType.Deletion:
				index = this.WriteDeletion(revision, container, index, story);
				break;
		}
		markup.brdp(StringTable.cgza(1247321265));
		return index;
	}

	private static bool SharesParentWithNext(RevisionCollection revisions, int index)
	{
		// The last revision has no successor, so it never pairs. An unsupported revision on either
		// side also breaks the pairing.
		if (index >= revisions.Count - 1) return false;
		Revision revision = revisions[index];
		Revision next = revisions[index + 1];
		if (IsUnsupported(next)) return false;
		if (IsUnsupported(revision)) return false;
		if ((object) next.ParentNode != revision.ParentNode) return false;
		return true;
	}

	private bool ShouldExportChanges(Story story)
	{
		Document document = writer.GetDocument();
		bool hasRevisions = this.HasExportableRevisions(story);
		// Under the operator rules this reduces to the cwit flag or hasRevisions; cwmg() is called
		// only when cwit is false.
		return (document.fdfb().cwit || document.fdfb().cwmg() & hasRevisions) | hasRevisions;
	}

	private bool HasExportableRevisions(Story story)
	{
		RevisionCollection revisions = writer.GetDocument().Revisions;
		for (int index = 0; index < revisions.Count; index++) {
			Revision revision = revisions[index];
			if (IsUnsupported(revision)) continue;
			CompositeNode container = GetRevisionContainer(revision);
			// Applies the same filter as ExportStory. The first revision of a shared-parent pair
			// is skipped, because its partner is tested on the next step.
			if (this.ShouldSkip(revision, container, story) || SharesParentWithNext(revisions, index))
				continue;
			return true;
		}
		return false;
	}

	private int WriteInsertion(Revision revision, int index, Story story)
	{
		writer.GetContentWriter().brdo(StringTable.cgza(1247321225));
		this.WriteChangeInfo(revision);
		writer.GetContentWriter().brdp(StringTable.cgza(1247321225));
		// Insertions write only the change info; their content is not replayed here.
		return this.AdvanceThroughRegion(revision, index, story);
	}

	private int WriteDeletion(Revision revision, CompositeNode container, int index, Story story)
	{
		MarkupWriter markup = writer.GetContentWriter();
		markup.brdo(StringTable.cgza(1247335673));
		this.WriteChangeInfo(revision);
		ExportMode savedMode = writer.GetSaveMode();
		// The writer's mode is switched for the replay and the saved mode is restored afterwards,
		// so output after this element continues in the caller's mode.
		writer.SetSaveMode(writer.IsTopLevelMode() ? ExportMode.Content : ExportMode.AutomaticStyles);
		index = this.WriteDeletedContent(revision, container, index, story, markup);
		writer.SetSaveMode(savedMode);
		markup.brdp(StringTable.cgza(1247335673));
		return index;
	}

	private int WriteDeletedContent(Revision revision, CompositeNode container, int index, Story story, MarkupWriter builder)
	{
		// TryWriteDeletedNode writes no marker while this flag is set, and SkipsInsertionScope
		// also reads it.
		writer.SetIsInFrame(true);
		Paragraph paragraph = container as Paragraph;
		string elementName = StringTable.cgza(1247321212);
		// A paragraph container does not open elementName here. The name comes from
		// GetParagraphRole instead, and the closing brdp at the end uses elementName in both
		// branches.
		if (paragraph != null) {
			idProvider.ahcf();
			elementName = writer.GetParagraphRole(paragraph);
			writer.WriteParagraphStyle(paragraph, elementName);
		}
		else {
			builder.brdo(elementName);
		}
		// Field-related deletions are not replayed.
		if (!IsFieldDeletion(revision))
			revision.ParentNode.Accept(writer);
		writer.SetIsInFrame(false);
		// The flag is cleared before advancing; AdvanceThroughRegion sets and clears it on its own
		// around each node it replays.
		index = this.AdvanceThroughRegion(revision, index, story);
		builder.brdp(elementName);
		return index;
	}

	private int AdvanceThroughRegion(Revision revision, int index, Story story)
	{
		RevisionCollection revisions = writer.GetDocument().Revisions;
		Revision previous = revision;
		CompositeNode container = GetRevisionContainer(revision);
		// Looks one step ahead. index is the last revision already in the region, and stopping at
		// Count - 1 keeps index + 1 in range.
		for (; index < revisions.Count - 1; index++) {
			// Applies the same pairing rule as ExportStory. For example, at index 4, if revisions
			// 5 and 6 share a parent, index becomes 5 and revision 6 is examined.
			if (SharesParentWithNext(revisions, index + 1)) index++;
			Revision next = revisions[index + 1];
			CompositeNode nextContainer = GetRevisionContainer(next);
			// Returning index and not index + 1 makes the caller's own increment start its next
			// step at the revision that ended this region.
			if (this.EndsRegion(revision, container, next, nextContainer, previous, story))
				return index;
			// Deleted nodes inside the region are replayed in frame mode; inserted nodes only
			// extend the region.
			if (HasRevision(next.ParentNode, RevisionType.Deletion) && !IsFieldDeletion(next)) {
				writer.SetIsInFrame(true);
				next.ParentNode.Accept(writer);
				writer.SetIsInFrame(false);
			}
			// The container follows the latest revision, so container checks compare consecutive
			// revisions. firstRevision stays fixed for the type, author and time checks.
			previous = next;
			container = nextContainer;
		}
		return index;
	}

	private static bool IsFieldDeletion(Revision revision)
	{
		return revision.RevisionType == RevisionType.Deletion && IsFieldRelated(revision.ParentNode);
	}

	private static bool IsFieldRevisionSource(Node node, CloneableEntry entry)
	{
		return entry.GetSource() == FieldMarkerType.Field && IsFieldRelated(node);
	}

	/// <summary>
	/// GetAdjacentNode(node, false) looks backwards, and may cross into the previous paragraph's
	/// last child. The node counts as field-related when that neighbour is a form-input separator
	/// or a field start, or when the node itself is a field character or a form field.
	/// </summary>
	private static bool IsFieldRelated(Node node)
	{
		NodeType nodeType = node.NodeType;
		Node adjacent = GetAdjacentNode(node, false);
		FieldSeparator separator = adjacent as FieldSeparator;
		if (separator != null && FieldRules.IsFormInputField(separator.FieldType)) return true;
		if (node is FieldChar) return true;
		if (nodeType == NodeType.FormField) return true;
		if (adjacent != null && adjacent.NodeType == NodeType.FieldStart) return true;
		return false;
	}

	internal static bool HasRunFormatRevision(Node node)
	{
		// aqxw() is the entry that HasRevision treats as a deletion. The result is true only when
		// such an entry has a field source and sits on a field-related node.
		IParagraphHost host = node as IParagraphHost;
		if (host == null) return false;
		PropertyBag4 properties = host.GetRuns();
		if (properties == null) return false;
		CloneableEntry deletion = properties.aqxw();
		if (deletion == null) return false;
		return IsFieldRevisionSource(node, deletion);
	}

	/// <summary>
	/// Tells whether next belongs to the same insertion as node. Both must be run hosts whose
	/// aqxx() entries match in erfb(), erfc() and source, neither may be a Shape, and node must not
	/// carry an aqxw() entry. A null node or a null next gives false.
	/// </summary>
	private static bool ContinuesInsertion(Node node, Node next)
	{
		if (!HasRevision(next, RevisionType.Insertion)) {
			return false;
		};
		IParagraphHost host = node as IParagraphHost;
		if (host == null) {
			return false;
		};
		IParagraphHost nextHost = next as IParagraphHost;
		if (nextHost == null) {
			return false;
		};
		PropertyBag4 properties = host.GetRuns();
		if (properties == null) {
			return false;
		};
		PropertyBag4 nextProperties = nextHost.GetRuns();
		if (nextProperties == null) {
			return false;
		};
		CloneableEntry insertion = properties.aqxx();
		if (insertion == null) {
			return false;
		};
		CloneableEntry nextInsertion = nextProperties.aqxx();
		if (nextInsertion == null) {
			return false;
		};
		if (SameRevisionInfo(insertion, nextInsertion) && NeitherIsShape(node, next) && properties.aqxw() == null) return true;
		return false;
	}

	/// <summary>
	/// This is the deletion counterpart. The entries must match as in SameRevisionInfo, both or
	/// neither must be field-sourced, neither may be a page or column break, and the writer must
	/// not be suppressing math.
	/// </summary>
	private bool ContinuesDeletion(Node node, Node next)
	{
		if (!HasRevision(node, RevisionType.Deletion)) {
			return false;
		};
		IParagraphHost host = node as IParagraphHost;
		if (host == null) {
			return false;
		};
		IParagraphHost nextHost = next as IParagraphHost;
		if (nextHost == null) {
			return false;
		};
		PropertyBag4 properties = host.GetRuns();
		if (properties == null) {
			return false;
		};
		PropertyBag4 nextProperties = nextHost.GetRuns();
		if (nextProperties == null) {
			return false;
		};
		CloneableEntry deletion = properties.aqxw();
		if (deletion == null) {
			return false;
		};
		CloneableEntry nextDeletion = nextProperties.aqxw();
		if (nextDeletion == null) {
			return false;
		};
		if (!SameRevisionInfo(deletion, nextDeletion)) return false;
		if (IsFieldRevisionSource(node, deletion) != IsFieldRevisionSource(next, nextDeletion)) return false;
		if (EitherIsBreak(node, next)) return false;
		if (writer.GetSuppressMath()) return false;
		return true;
	}

	private static bool EitherIsBreak(Node node, Node next)
	{
		return IsBreakInline(node) || IsBreakInline(next);
	}

	private static bool SameRevisionInfo(CloneableEntry first, CloneableEntry second)
	{
		if (first.erfb() != second.erfb()) return false;
		if (first.erfc() != second.erfc()) return false;
		if (first.GetSource() != second.GetSource()) return false;
		return true;
	}

	private static bool NeitherIsShape(Node node, Node next)
	{
		if (node is Shape) return false;
		if (next is Shape) return false;
		return true;
	}

	/// <summary>
	/// Returns a composite parent as it is; otherwise returns that parent's parent, such as a run's
	/// paragraph.
	/// </summary>
	private static CompositeNode GetRevisionContainer(Revision revision)
	{
		CompositeNode compositeNode = revision.ParentNode as CompositeNode;
		if (compositeNode != null) return compositeNode;
		return revision.ParentNode.ParentNode;
	}

	private bool ShouldSkip(Revision revision, CompositeNode container, Story story)
	{
		Node parent = revision.ParentNode;
		if (!this.IsInStory(container, story)) return true;
		// A field end is exported only when a sibling on either side continues its insertion;
		// OpenRevisionScope and CloseRevisionScope apply the same rule to field ends.
		if (parent is FieldEnd && !ContinuesInsertion(parent, parent.PreviousSibling) && !ContinuesInsertion(parent, parent.NextSibling)) return true;
		if (IsUnsupported(revision)) return true;
		if (IsBreakInline(parent)) return true;
		if (IsFieldDeletion(revision)) return true;
		if (parent is Shape) return true;
		if (!revision.fhtx()) return true;
		return false;
	}

	private bool IsInStory(CompositeNode container, Story story)
	{
		bool inMainText = OdtWriter.IsInMainText(container);
		// For header or footer stories, the container must belong to that story; for other
		// stories, any container passes. A non-null container must also lie in main text exactly
		// when the writer is in top-level mode.
		return (OdtWriter.GetStory(container) == story || !(story is HeaderFooter)) && (container == null || !this.DiffersFromMode(inMainText));
	}

	private bool DiffersFromMode(bool value)
	{
		return value ^ writer.IsTopLevelMode();
	}

	private void WriteChangeInfo(Revision revision)
	{
		MarkupWriter markup = writer.GetContentWriter();
		markup.brdo(StringTable.cgza(1247321199));
		markup.brdm(StringTable.cgza(1247107465), revision.Author);
		markup.brdm(StringTable.cgza(1247619815), FormatHelper.FormatDateSortable(revision.DateTime));
		markup.brdp(StringTable.cgza(1247321199));
	}

	internal bool TryWriteDeletedNode(Node node)
	{
		// Only the first node of a deletion run writes a marker. A later node, whose previous
		// sibling makes ContinuesDeletion true, writes nothing but still reports that it was
		// handled.
		if (!HasRevision(node, RevisionType.Deletion)) return false;
		if (writer.GetIsInFrame()) return false;
		if (IsBreakInline(node)) return false;
		Node previous = node.PreviousSibling;
		if (this.ContinuesDeletion(previous, node)) return true;
		writer.GetContentWriter().ensc(StringTable.cgza(1247321174));
		writer.GetContentWriter().ensd(StringTable.cgza(1247321156), this.NextChangeId());
		return true;
	}

	private static bool IsBreakInline(Node node)
	{
		Inline inline = node as Inline;
		// A break inline has fcve() equal to 1 and text that is a page or column break character.
		return inline != null && inline.fcve() == 1 && IsPageOrColumnBreak(inline);
	}

	private static bool IsPageOrColumnBreak(Inline inline)
	{
		return inline.GetText() == ControlChar.PageBreak || inline.GetText() == ControlChar.ColumnBreak;
	}

	private static bool HasRevision(Node node, RevisionType revisionType)
	{
		IParagraphHost host = node as IParagraphHost;
		if (host == null) return false;
		PropertyBag4 properties = host.GetRuns();
		if (properties == null) return false;
		if (revisionType == RevisionType.Deletion)
			return properties.aqxw() != null;
		// A run with both aqxx() and aqxw() entries counts as a deletion and never as an
		// insertion.
		return revisionType == RevisionType.Insertion && properties.aqxx() != null && properties.aqxw() == null;
	}

	internal void OpenRevisionScope(Node node)
	{
		// Consecutive runs of one insertion share a single start marker, so a run whose previous
		// sibling continues the insertion opens nothing. A field end opens a marker only when its
		// next sibling continues the insertion.
		if (this.SkipsInsertionScope(node) || ContinuesInsertion(node.PreviousSibling, node)) return;
		if (node is FieldEnd && !ContinuesInsertion(node, node.NextSibling)) return;
		string changeId = this.NextChangeId();
		// The id is pushed so that CloseRevisionScope can pop it for the matching end marker.
		// Opens and closes must stay paired, or the stack falls out of step.
		writer.GetElementStack().Push(changeId);
		writer.GetContentWriter().ensc(StringTable.cgza(1247321135));
		writer.GetContentWriter().ensd(StringTable.cgza(1247321156), changeId);
	}

	internal void CloseRevisionScope(Node node)
	{
		if (this.SkipsInsertionScope(node)) return;
		// Mirrors the open rule: only the last run of a continued insertion closes it.
		if (ContinuesInsertion(node, node.NextSibling)) return;
		if (node is FieldEnd && !ContinuesInsertion(node.PreviousSibling, node)) return;
		writer.GetContentWriter().ensc(StringTable.cgza(1247321111));
		writer.GetContentWriter().ensd(StringTable.cgza(1247321156), writer.GetElementStack().Pop());
	}

	private static Node GetAdjacentNode(Node node, bool forward)
	{
		Node adjacent = node.fhfs(forward);
		if (adjacent == null) {
			CompositeNode parent = node.ParentNode;
			CompositeNode parentAdjacent = parent.fhfs(forward) as CompositeNode;
			// Crossing into a neighbouring paragraph requires both parents to be paragraphs. A
			// candidate child that is not a paragraph host leaves the result null.
			if (CanCrossBoundary(parent, forward) && AreParagraphs(parent, parentAdjacent)) {
				Node candidate = forward ? parentAdjacent.FirstChild : parentAdjacent.LastChild;
				if (candidate is IParagraphHost) adjacent = candidate;
			}
		}
		return adjacent;
	}

	private static bool AreParagraphs(Node first, Node second)
	{
		return first is Paragraph && second is Paragraph;
	}

	private static bool CanCrossBoundary(Node node, bool forward)
	{
		// Since | binds tighter than &&, this reads as (!fhgd() | forward) && (!fhgc() ||
		// !forward). Going forward it gives !fhgc(), and going backward it gives !fhgd().
		return !node.fhgd() | forward && (!node.fhgc() || !forward);
	}

	private bool EndsRegion(Revision firstRevision, CompositeNode container, Revision next, CompositeNode nextContainer, Revision previous, Story story)
	{
		// The region ends, checked in order, when: the first revision is skipped; the previous
		// deleted node stands before a deleted field start; next is deleted after a deleted
		// form-input separator or a deleted field end; the node before next is untracked; or next
		// belongs to a different region.
		if (this.ShouldSkip(firstRevision, container, story)) return true;
		if (IsDeletedBeforeFieldStart(previous.ParentNode)) return true;
		if (IsDeletedAfterFormSeparator(next.ParentNode)) return true;
		if (IsDeletedAfterFieldEnd(next.ParentNode)) return true;
		// An untracked sibling before next's node splits the region, as with plain text between
		// two deletions.
		if (!IsTrackedRun(next.ParentNode.PreviousSibling)) return true;
		if (IsDifferentRegion(firstRevision, container, next, nextContainer)) return true;
		return false;
	}

	private static bool IsDifferentRegion(Revision firstRevision, CompositeNode container, Revision next, CompositeNode nextContainer)
	{
		// An unsupported next revision never splits the region on this test.
		if (IsUnsupported(next)) return false;
		bool bothInserted = HasRevision(firstRevision.ParentNode, RevisionType.Insertion) && HasRevision(next.ParentNode, RevisionType.Insertion);
		bool bothDeleted = HasRevision(firstRevision.ParentNode, RevisionType.Deletion) && HasRevision(next.ParentNode, RevisionType.Deletion);
		bool otherChange = next.Author != firstRevision.Author || next.DateTime != firstRevision.DateTime;
		// Under operator precedence this means a different container, a different type, or a
		// different author or time when both are insertions or both are deletions.
		return nextContainer != container || next.RevisionType != firstRevision.RevisionType || otherChange && bothInserted | bothDeleted;
	}

	private static bool IsTrackedRun(Node node)
	{
		IParagraphHost host = node as IParagraphHost;
		return host != null && (host.GetRuns().aqxx() != null || host.GetRuns().aqxw() != null);
	}

	private static bool IsDeletedBeforeFieldStart(Node node)
	{
		if (!(node.NextSibling is FieldStart)) return false;
		if (!HasRevision(node, RevisionType.Deletion)) return false;
		if (!HasRevision(node.NextSibling, RevisionType.Deletion)) return false;
		return true;
	}

	private static bool IsDeletedAfterFieldEnd(Node node)
	{
		if (!(node.PreviousSibling is FieldEnd)) return false;
		if (!HasRevision(node, RevisionType.Deletion)) return false;
		if (!HasRevision(node.PreviousSibling, RevisionType.Deletion)) return false;
		return true;
	}

	private static bool IsDeletedAfterFormSeparator(Node node)
	{
		Node previous = node.PreviousSibling;
		FieldSeparator separator = previous as FieldSeparator;
		if (separator == null) return false;
		if (!FieldRules.IsFormInputField(separator.FieldType)) return false;
		if (!HasRevision(node, RevisionType.Deletion)) return false;
		if (!HasRevision(previous, RevisionType.Deletion)) return false;
		return true;
	}

	private bool SkipsInsertionScope(Node node)
	{
		if (!HasRevision(node, RevisionType.Insertion)) return true;
		if (!writer.GetIsInFrame()) return false;
		// In frame mode, an inline with both the insert and delete flags set is skipped.
		if (!((Inline)node).IsInsertRevision) return false;
		if (!((Inline)node).IsDeleteRevision) return false;
		return true;
	}

	private string NextChangeId()
	{
		// Increments the writer's frame depth and formats the id from the section index and the
		// new depth; for example, depth 2 becomes 3.
		int depth = writer.GetFrameDepth() + 1;
		writer.SetFrameDepth(depth);
		return this.CurrentChangeId();
	}

	private string CurrentChangeId()
	{
		return string.Format(StringTable.cgza(1247319033), writer.GetSectionIndex(), writer.GetFrameDepth());
	}

	internal void ProcessDeletions()
	{
		RevisionCollection revisions = writer.GetDocument().Revisions;
		int index = 0;
		for (; index < revisions.Count; ) {
			if (SharesParentWithNext(revisions, index)) index++;
			Revision revision = revisions[index];
			if (IsUnsupported(revision)) {
				index++;
				continue;
			}
			CompositeNode container = GetRevisionContainer(revision);
			Story story = OdtWriter.GetStory(container);
			// Runs over every story, deriving each one from its container, and handles deletions
			// only.
			if (this.ShouldSkip(revision, container, story) || revision.RevisionType != RevisionType.Deletion) {
				index++;
				continue;
			}
			Section section = container.GetAncestor(NodeType.Section) as Section;
			// The deletion's section becomes current before its container start and its deleted
			// node are replayed in frame mode.
			writer.SetCurrentSection(section);
			idProvider.ahcf();
			writer.SetIsInFrame(true);
			container.AcceptStart(writer);
			revision.ParentNode.Accept(writer);
			writer.SetIsInFrame(false);
			// Uses the same index handling as ExportStory: the returned last index plus one
			// resumes after the region.
			index = this.AdvanceThroughRegion(revision, index, story);
			index++;
		}
	}

	private static bool IsUnsupported(Revision revision)
	{
		// These three types are not exported; ExportStory issues a warning for each one.
		if (revision.RevisionType == RevisionType.FormatChange) return true;
		if (revision.RevisionType == RevisionType.Moving) return true;
		if (revision.RevisionType == RevisionType.StyleDefinitionChange) return true;
		return false;
	}

}
