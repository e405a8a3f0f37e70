/*
 * Resolves tracked revisions on a node tree, either for one node or for a whole document region.
 * ResolveNode first passes the node to classifier.ewqx, then dispatches on node type to an accept
 * or reject handler (chosen by classifier.ewri()). Each handler updates the node's revision
 * properties and hands matching nodes to classifier.ewqv. Move revisions also start
 * CollectMovedNodes, which walks the range from classifier.ewqw(). When classifier.ewrh() holds,
 * ResolveDocument then drains the classifier's lists in a fixed order: SDT resets, removals,
 * paragraph merges with a deferred second pass, row and general removals, SDT range rebuilding and
 * closing, and move-range cleanup.
 */
using System.Collections.Generic;

using ZenbeMex;
using ZenbeMex.Tables;
using ZenbeMex.Fields;
using ZenbeMex.Markup;

/// <summary>
/// The class has no fields; every working list and setting comes from the NodeClassifier passed
/// into each call.
/// </summary>
internal static class RevisionResolver
{
    /// <summary>
    /// Type tests run in order and only the first match is handled, so a node that is an
    /// IParagraphSource always takes the inline path even if it also matches a later type. A node
    /// matching none of the types is still passed to ewqx, and may still trigger the document pass.
    /// </summary>
    internal static void ResolveNode(Node node, NodeClassifier classifier)
    {
        classifier.ewqx(node);

        // The scope stays open across the document pass below, so both the node handler and
        // ResolveDocument run inside the same DocumentScope.
        using (var scope = new DocumentScope(node.Document))
        {
            if (node is IParagraphSource) ResolveInline(node, classifier);
            else if (node is Paragraph) ResolveParagraphNode(node, classifier);
            else if (node is Section) ResolveSection(node, classifier);
            else if (node is Row) ResolveRow(node, classifier);
            else if (node is Cell) ResolveCell(node, classifier);
            else if (node is StructuredDocumentTag) ResolveSdt(node, classifier);

            // The document pass runs right after this node's handler, so nodes that handler gave
            // to ewqv are processed in this same call.
            if (classifier.ewrh()) ResolveDocument(classifier, node.Document);
        }
    }

    // Main operation: accept/reject all tracked changes in a document or other tree region.
    internal static void ResolveDocument(NodeClassifier classifier, DocumentBase document)
    {
        // Filled only by the first MergeParagraphs pass, which MergeWithPrevious uses to park
        // paragraphs whose previous sibling is a table; the second pass drains it.
        IList<Node> pendingParagraphs = new List<Node>();

        // Each list processed here and in the next four steps is cleared by its helper once done,
        // so the classifier does not replay it on a later call.
        ResetSdtNodes(classifier.ewrd());
        RemoveNodes(classifier.ewqy(), classifier);
        MergeParagraphs(classifier.ewqz(), classifier, pendingParagraphs);
        // Rows are removed after the merges; RemoveCellOfParagraph may already have detached some,
        // and RemoveIfAttached skips those.
        RemoveRows(classifier.ewra());
        RemoveAll(classifier.ewrb());
        // The deferred paragraphs are merged only after the removals, so by now their previous
        // sibling may no longer be the table. Passing null stops them from being deferred again.
        MergeParagraphs(pendingParagraphs, classifier, null);
        // Must run before CloseSdts because merges in MergeAcrossSdts add parent SDTs to the
        // ewre() list that CloseSdts reads.
        RestoreSdtRanges(classifier);
        CloseSdts(classifier.ewre());

        // In ewrh mode only the classifier's own range is dropped, and only when its cbve() holds.
        // Otherwise every MoveFrom and MoveTo range in the document goes through the same
        // cbve/cbvg check.
        if (classifier.ewrh())
        {
            var range = classifier.ewqw();
            if (range != null && range.cbve())
                range.cbvg();
        }
        else
        {
            RemoveMoveRanges(document);
        }
    }

    // Helpers
    internal static ColumnPropertySource GetNodeState(Node node)
    {
        // Each typed getter returns null for other node types, so the first getter whose type
        // matches decides the result. The order puts inline sources first, as ResolveNode does. A
        // node of none of these types, such as a FieldEnd, yields null.
        ColumnPropertySource state = GetInlineProperties(node);
        if (state == null)
        {
            state = GetParagraphProperties(node);
            if (state == null)
            {
                state = GetSectionProperties(node);
                if (state == null)
                {
                    state = GetRowProperties(node);
                    if (state == null)
                    {
                        state = GetCellProperties(node);
                        if (state == null)
                            state = GetSdtProperties(node);
                    }
                }
            }
        }

        return state;
    }

    internal static bool HasPendingRevision(Node node)
    {
        bool result = false;

        // A non-null state with atii() or atie() set is enough; each later check runs only while
        // result is still false.
        var state = GetNodeState(node);
        if (state != null)
            result = state.atii() || state.atie();

        // A paragraph's format properties may show no revision, so its fhgb() flag and its mark
        // properties from fhfb() are checked as well.
        if (!result && node is Paragraph)
        {
            var paragraph = (Paragraph)node;
            result = paragraph.fhgb();
            result |= paragraph.fhfb().atie();
        }

        // FieldEnd has no entry in GetNodeState, so its revision state comes only from
        // ffyk().afhb().
        if (!result && node is FieldEnd)
            result = ((FieldEnd)node).ffyk().afhb();

        if (!result && node is StructuredDocumentTag)
        {
            var sdt = (StructuredDocumentTag)node;
            // fgut() was already checked through GetNodeState; this branch adds the SDT's second
            // property set from fguu().
            result = sdt.fgut().atii() || sdt.fguu().atii();
            result |= sdt.fguu().atie();
        }

        return result;
    }
    
    private static FontProperties GetInlineProperties(Node node)
    {
        var source = node as IParagraphSource;
        if (source == null)
            return null;

        return source.abzh();
    }

    private static ParagraphFormatData2 GetParagraphProperties(Node node)
    {
        var paragraph = node as Paragraph;
        if (paragraph == null)
            return null;

        return paragraph.fhfa();
    }

    private static SectionProperties GetSectionProperties(Node node)
    {
        var section = node as Section;
        if (section == null)
            return null;

        return section.fifw();
    }

    private static TableProperties GetRowProperties(Node node)
    {
        var row = node as Row;
        if (row == null)
            return null;

        return row.fiuj();
    }

    private static CellProperties GetCellProperties(Node node)
    {
        var cell = node as Cell;
        if (cell == null)
            return null;

        return cell.fisv();
    }

    private static FontProperties GetSdtProperties(Node node)
    {
        var sdt = node as StructuredDocumentTag;
        if (sdt == null)
            return null;

        return sdt.fgut();
    }

    internal static bool HasCommentAncestor(Node node)
    {
        // True when NodeUtils.FindDescendantMatching, starting from node, finds any node that
        // satisfies ScopedNodeFilter.
        return NodeUtils.FindDescendantMatching(node, new ScopedNodeFilter()) != null;
    }

    private static void ResolveSdt(Node node, NodeClassifier classifier)
    {
        // The fguu() set only gets afgb or atic and is never checked for removal. The fgut() set
        // goes through Accept/RejectProperties, which may pass the SDT to ewqv.
        var sdt = (StructuredDocumentTag)node;
        if (classifier.ewri())
        {
            sdt.fguu().afgb();
            AcceptProperties(sdt, sdt.fgut(), classifier);
        }
        else
        {
            sdt.fguu().atic();
            RejectProperties(sdt, sdt.fgut(), classifier);
        }
    }

    private static void ResolveCell(Node node, NodeClassifier classifier)
    {
        var cell = (Cell)node;
        if (classifier.ewri())
            AcceptProperties(cell, cell.fisv(), classifier);
        else
            RejectProperties(cell, cell.fisv(), classifier);
    }

    private static void ResolveSection(Node node, NodeClassifier classifier)
    {
        // Section properties are only updated: there is no Matches check, so a section is never
        // passed to ewqv here.
        var properties = ((Section)node).fifw();
        if (classifier.ewri())
        {
            properties.afgb();
        }
        else
        {
            properties.atic();
        }
    }

    private static void ResolveParagraphNode(Node node, NodeClassifier classifier)
    {
        var paragraph = (Paragraph)node;
        if (classifier.ewri())
        {
            AcceptParagraph(paragraph, classifier);
        }
        else
        {
            RejectParagraph(paragraph, classifier);
        }
    }

    private static void ResolveInline(Node node, NodeClassifier classifier)
    {
        // A detached inline node, for example one already removed earlier in the same pass, is
        // skipped entirely.
        if (node.ParentNode == null)
            return;

        if (classifier.ewri())
        {
            AcceptInline(node, classifier);
        }
        else
        {
            RejectInline(node, classifier);
        }
    }

    private static void ResolveRow(Node node, NodeClassifier classifier)
    {
        var row = (Row)node;
        if (classifier.ewri())
        {
            AcceptProperties(row, row.fiuj(), classifier);
        }
        else 
        {
            RejectProperties(row, row.fiuj(), classifier);
        }

        // This cell pass runs in both the accept and reject cases. A cell gets bfvw(10010) when
        // atif() is false and atil() is not null.
        foreach (Node child in row.Cells)
        {
            var cellProperties = ((Cell)child).fisv();
            if (NeedsCellReset(cellProperties))
                cellProperties.bfvw(10010);
        }
    }

    /// <summary>
    /// Calls afgb, then bfvw with 14 and 15, before MatchesAccept tests the flags. A matching node
    /// goes to ewqv, and if atij() also holds, CollectMovedNodes walks the classifier's range.
    /// RejectProperties mirrors this with atic, 12, 13, MatchesReject and atik.
    /// </summary>
    private static void AcceptProperties(Node node, ColumnPropertySource properties, NodeClassifier classifier)
    {
        properties.afgb();
        properties.bfvw(14);
        properties.bfvw(15);
        if (MatchesAccept(properties, classifier))
        {
            classifier.ewqv(node);
            if (properties.atij())
                CollectMovedNodes(classifier);
        }
    }

    private static void RejectProperties(Node node, ColumnPropertySource properties, NodeClassifier classifier)
    {
        properties.atic();
        properties.bfvw(12);
        properties.bfvw(13);
        if (MatchesReject(properties, classifier))
        {
            classifier.ewqv(node);
            if (properties.atik())
                CollectMovedNodes(classifier);
        }
    }

    private static bool NeedsCellReset(CellProperties properties)
    {
        return !properties.atif() && properties.atil() != null;
    }

    private static void AcceptParagraph(Paragraph paragraph, NodeClassifier classifier)
    {
        // Both the format properties and the mark properties get afgb, and the format side gets
        // bfvw(1125) whatever the mode.
        paragraph.fhfa().afgb();
        paragraph.fhfa().bfvw(1125);
        var markProperties = paragraph.fhfb();
        markProperties.afgb();

        // When ewrh() holds and ewrj() is FormatChange, the mark flags are left alone and the
        // paragraph is never passed on.
        if (!classifier.ewrh() || classifier.ewrj() != RevisionType.FormatChange)
        {
            markProperties.bfvw(14);
            markProperties.bfvw(15);
            if (MatchesAccept(markProperties, classifier))
                RegisterParagraph(paragraph, classifier, markProperties.atij());
        }
    }

    private static void RejectParagraph(Paragraph paragraph, NodeClassifier classifier)
    {
        paragraph.fhfa().atic();
        paragraph.fhfa().bfvw(1125);
        var markProperties = paragraph.fhfb();
        markProperties.atic();

        if (!classifier.ewrh() || classifier.ewrj() != RevisionType.FormatChange)
        {
            markProperties.bfvw(12);
            markProperties.bfvw(13);
            if (MatchesReject(markProperties, classifier))
                RegisterParagraph(paragraph, classifier, markProperties.atik());
        }
    }

    /// <summary>
    /// For a move, when ewqw()'s range has cbvd(), the paragraph goes to ewqv and moved nodes are
    /// collected if any of three holds: the resolver cannot expand the selection, the paragraph
    /// holds no unlinked node, or no unlinked node precedes it in the range. Otherwise it is not
    /// passed on; its mark properties get bfvw(15) when cbvf() holds, else bfvw(13), then bfvx(). A
    /// non-move paragraph simply goes to ewqv.
    /// </summary>
    private static void RegisterParagraph(Paragraph paragraph, NodeClassifier classifier, bool isMove)
    {
        var range = classifier.ewqw();
        if (isMove && range.cbvd())
        {
            var resolver = new SdtRangeResolver(range);
            if (!resolver.CanExpandSelection() || !ContainsUnlinked(paragraph, range.cbvf()) || HasNoUnlinkedBefore(paragraph, classifier))
            {
                classifier.ewqv(paragraph);
                CollectMovedNodes(classifier);
                return;
            }

            // 15 and 13 are the same values that AcceptParagraph and RejectParagraph pass to bfvw
            // on the mark properties.
            int flag = range.cbvf() ? 15 : 13;
            paragraph.fhfb().bfvw(flag);
            paragraph.fhfb().bfvx();
        }
        else
        {
            classifier.ewqv(paragraph);
        }
    }

    /// <summary>
    /// Walks back through fgzg() while each node passes fgza(range.cbvc()), and returns false at
    /// the first unlinked node found. True when the walk ends without one, including when the first
    /// previous node already fails fgza.
    /// </summary>
    private static bool HasNoUnlinkedBefore(Paragraph paragraph, NodeClassifier classifier)
    {
        var range = classifier.ewqw();
        var current = paragraph.fgzg();
        while (current != null && current.fgza(range.cbvc()))
        {
            if (IsUnlinked(current, range.cbvf()))
                return false;

            current = current.fgzg();
        }

        return true;
    }

    /// <summary>
    /// useSecond picks ddoi() over ddoh(). A node that is not an IHeaderFooterLinks returns false.
    /// </summary>
    internal static bool HasFormatChange(Node node, bool useSecond)
    {
        var links = node as IHeaderFooterLinks;
        if (links == null)
            return false;

        if (!useSecond)
            return links.ddoh() != null;
        else
            return links.ddoi() != null;
    }

    /// <summary>
    /// For link nodes this is the inverse of HasFormatChange, but both return false for non-link
    /// nodes, so they are not exact negations.
    /// </summary>
    private static bool IsUnlinked(Node node, bool useSecond)
    {
        var links = node as IHeaderFooterLinks;
        if (links == null)
            return false;

        if (!useSecond)
            return links.ddoh() == null;
        else
            return links.ddoi() == null;
    }
    
    /// <summary>
    /// Depth-first search that stops at the first unlinked node found among children, then inside
    /// composite children.
    /// </summary>
    private static bool ContainsUnlinked(CompositeNode composite, bool useSecond)
    {
        foreach (Node child in composite)
        {
            if (IsUnlinked(child, useSecond))
                return true;

            if (child.IsComposite && ContainsUnlinked((CompositeNode)child, useSecond))
                return true;
        }

        return false;
    }

    private static void AcceptInline(Node node, NodeClassifier classifier)
    {
        var properties = ((IParagraphSource)node).abzh();
        // Unlike the other accept paths, this one calls afgc with Run.fhpp applied to the node's
        // text instead of afgb.
        properties.afgc(Run.fhpp(node.GetText()));
        properties.bfvw(1125);
        if (!classifier.ewrh() || classifier.ewrj() != RevisionType.FormatChange)
        {
            properties.bfvw(14);
            properties.bfvw(15);
            if (MatchesAccept(properties, classifier))
            {
                // A matching field character does not go to ewqv alone; RegisterField passes on
                // the nodes of the whole field built from it.
                var fieldChar = node as FieldChar;
                if (fieldChar != null)
                    RegisterField(fieldChar, classifier);
                else
                    classifier.ewqv(node);

                if (properties.atij())
                    CollectMovedNodes(classifier);
            }
        }
    }

    private static void RejectInline(Node node, NodeClassifier classifier)
    {
        var properties = ((IParagraphSource)node).abzh();
        properties.atic();
        properties.bfvw(1125);
        if (!classifier.ewrh() || classifier.ewrj() != RevisionType.FormatChange)
        {
            properties.bfvw(12);
            properties.bfvw(13);
            if (MatchesReject(properties, classifier))
            {
                var fieldChar = node as FieldChar;
                if (fieldChar != null)
                    RegisterField(fieldChar, classifier);
                else
                    classifier.ewqv(node);

                if (properties.atik())
                    CollectMovedNodes(classifier);
            }
        }
    }

    /// <summary>
    /// In ewrh mode only the selected type counts: Deletion needs atig(), Moving needs atij(), and
    /// Insertion or FormatChange gives false. Example: ewrj() is Insertion and atig() is true, so
    /// the result is false here, whereas outside ewrh mode atig() alone gives true.
    /// </summary>
    private static bool MatchesAccept(ColumnPropertySource properties, NodeClassifier classifier)
    {
        if (classifier.ewrh())
        {
            if (classifier.ewrj() == RevisionType.Deletion && properties.atig())
                return true;

            if (classifier.ewrj() == RevisionType.Moving && properties.atij())
                return true;

            return false;
        }
        return properties.atig() || properties.atij();
    }

    /// <summary>
    /// Mirrors MatchesAccept for rejection, pairing Insertion with atih() and Moving with atik().
    /// </summary>
    private static bool MatchesReject(ColumnPropertySource properties, NodeClassifier classifier)
    {
        if (classifier.ewrh())
        {
            if (classifier.ewrj() == RevisionType.Insertion && properties.atih())
                return true;

            if (classifier.ewrj() == RevisionType.Moving && properties.atik())
                return true;

            return false;
        }
        return properties.atih() || properties.atik();
    }

    private static void RegisterField(FieldChar fieldChar, NodeClassifier classifier)
    {
        // Only nodes from fevu() that are IParagraphSource with non-null abzh() go to ewqv; other
        // field nodes are skipped.
        var field = new Field(FieldRange.Create(fieldChar));
        foreach (Node child in field.fevu())
        {
            if ((child as IParagraphSource)?.abzh() != null)
                classifier.ewqv(child);
        }
    }

    /// <summary>
    /// Each removal may also take out emptied SmartTag or Comment ancestors.
    /// </summary>
    private static void RemoveNodes(ICollection<Node> nodes, NodeClassifier classifier)
    {
        foreach (Node node in nodes)
            RemoveWithEmptyParents(node, classifier);

        nodes.Clear();
    }

    /// <summary>
    /// Keeps one paragraph whose merge failed and retries it once, after the next paragraph merges
    /// successfully. Example: p1 fails, so unmerged is p1; p2 succeeds, so p1 is retried, and it
    /// stays pending if it fails again. If p3 then fails, unmerged becomes p3 and p1 is not tried
    /// again.
    /// </summary>
    private static void MergeParagraphs(IList<Node> paragraphs, NodeClassifier classifier, IList<Node> deferred)
    {
        Paragraph unmerged = null;
        foreach (Paragraph paragraph in paragraphs)
        {
            if (!TryMergeParagraph(paragraph, classifier, deferred))
            {
                unmerged = paragraph;
            }
            else if (unmerged != null && TryMergeParagraph(unmerged, classifier, deferred))
            {
                unmerged = null;
            }
        }

        paragraphs.Clear();
    }

    private static void RemoveRows(IList<Node> rows)
    {
        // The cast throws if the classifier's row list holds any other node type.
        foreach (Node row in rows)
            RemoveIfAttached((Row)row);

        rows.Clear();
    }

    private static void RemoveAll(IList<Node> nodes)
    {
        foreach (Node node in nodes)
            RemoveIfAttached(node);

        nodes.Clear();
    }

    private static void ResetSdtNodes(IList<Node> nodes)
    {
        foreach (Node node in nodes)
            ResetSdt((StructuredDocumentTag)node);

        nodes.Clear();
    }

    private static void RemoveIfAttached(Node node)
    {
        if (node.ParentNode != null)
            node.Remove();
    }

    private static void RemoveWithEmptyParents(Node node, NodeClassifier classifier)
    {
        // The parent is read before Remove, because the node's ParentNode cannot be used after it
        // is detached.
        var parent = node.ParentNode;
        node.Remove();

        if (parent.NodeType == NodeType.SmartTag || parent.NodeType == NodeType.Comment)
            RemoveEmptyContainer(parent, parent.NodeType, classifier);
    }

    private static void ResetSdt(StructuredDocumentTag sdt)
    {
        sdt.fgty(false);
    }

    /// <summary>
    /// Stops when ewqv(container, false) returns true or when the container is detached. Otherwise
    /// it first handles a parent of the same type, then removes this container. Example: run inside
    /// SmartTag B inside SmartTag A; after the run goes, B recurses to A, A is removed if allowed,
    /// then B is removed.
    /// </summary>
    private static void RemoveEmptyContainer(CompositeNode container, NodeType containerType, NodeClassifier classifier)
    {
        if (classifier.ewqv(container, false))
            return;

        if (container.ParentNode == null)
            return;

        if (container.ParentNode.NodeType == containerType)
            RemoveEmptyContainer(container.ParentNode, containerType, classifier);

        container.Remove();
    }

    /// <summary>
    /// Does nothing unless the range has cbvd() and the resolver cannot expand the selection. The
    /// walk starts after the node from ewqx(). It ends on null, at the first link node that has a
    /// format change, or when the walk wraps back to its start.
    /// </summary>
    private static void CollectMovedNodes(NodeClassifier classifier)
    {
        var range = classifier.ewqw();
        if (!range.cbvd())
            return;

        var resolver = new SdtRangeResolver(range);
        if (resolver.CanExpandSelection())
            return;

        Node current = GetNextNode(classifier.ewqx(), resolver);
        while (current != null)
        {
            if (current is IHeaderFooterLinks)
            {
                if (HasFormatChange(current, range.cbvf()))
                {
                    break;
                }

                if (ShouldCollect(current, resolver))
                {
                    classifier.ewqv(current);
                }
                else if (IsRangeEndSdt(current, resolver))
                {
                    // A range-end SDT does not go to ewqv alone; the resolver's start and end SDTs
                    // go together with IsSdtParent().
                    classifier.ewqv((StructuredDocumentTag)resolver.StartNode(), (StructuredDocumentTag)resolver.EndNode(), resolver.IsSdtParent());
                }
            }

            current = GetNextNode(current, resolver);
            if (current == classifier.ewqx())
                break;
        }
    }

    /// <summary>
    /// SDTs are collected unless the whole SDT is selected or the SDT is a start or end boundary
    /// the resolver includes. Paragraph-like nodes are excluded when ResolvedEnd().fgzg(node) holds
    /// or the selection lies within the same SDT. Past that, inline sources are collected;
    /// paragraphs are collected unless the end is extended and this is the end paragraph. Any other
    /// node type returns false.
    /// </summary>
    private static bool ShouldCollect(Node node, SdtRangeResolver resolver)
    {
        if (node.NodeType == NodeType.StructuredDocumentTag)
        {
            var sdt = (StructuredDocumentTag)node;
            return !resolver.IsWholeSdtSelected() && !(resolver.ShouldIncludeStart() && resolver.IsStartSdtBoundary(sdt)) && !(resolver.ShouldIncludeEnd() && resolver.IsEndSdtBoundary(sdt));
        }

        if (node.NodeType == NodeType.Paragraph || node is IParagraphSource)
        {
            if (node.NodeType == NodeType.Paragraph && resolver.ResolvedEnd().fgzg(node))
                return false;

            if (resolver.IsSameSdtSelection())
                return false;

            if (node.NodeType != NodeType.Paragraph)
                return true;

            if (!resolver.ShouldExtendEnd())
                return true;

            if (!resolver.IsEndParagraph((Paragraph)node))
                return true;

            return false;
        }

        return false;
    }

    /// <summary>
    /// All four must hold: the node is an SDT, the end lies inside an SDT, this SDT is the end
    /// boundary, and the resolver's start node is also an SDT.
    /// </summary>
    private static bool IsRangeEndSdt(Node node, SdtRangeResolver resolver)
    {
        if (node.NodeType != NodeType.StructuredDocumentTag)
            return false;

        if (!resolver.IsEndInsideSdt())
            return false;

        if (!resolver.IsEndSdtBoundary((StructuredDocumentTag)node))
            return false;

        if (resolver.StartNode().NodeType != NodeType.StructuredDocumentTag)
            return false;

        return true;
    }

    /// <summary>
    /// Returns null, ending the walk, once the range reports cbve(). Moves to the first leaf of the
    /// next sibling when there is one and IsSameOrContained(ResolvedEnd, node) is false. Otherwise
    /// it climbs to the parent, unless that parent is the common parent, in which case it wraps to
    /// the first leaf of ResolvedStart. That wrap is why CollectMovedNodes checks for a return to
    /// its start.
    /// </summary>
    private static Node GetNextNode(Node node, SdtRangeResolver resolver)
    {
        if (resolver.RangeSource().cbve())
            return null;

        if (!NodeUtils.IsSameOrContained(resolver.ResolvedEnd(), node) && node.NextSibling != null)
            return GetFirstLeaf(node.NextSibling);

        var parent = node.ParentNode;
        if (parent != resolver.CommonParent())
            return parent;

        return GetFirstLeaf(resolver.ResolvedStart());
    }

    private static Node GetFirstLeaf(Node node)
    {
        // An empty composite is returned itself rather than descended into.
        while (node.IsComposite && ((CompositeNode)node).HasChildNodes)
            node = ((CompositeNode)node).FirstChild;

        return node;
    }

    private static bool TryMergeParagraph(Paragraph paragraph, NodeClassifier classifier, IList<Node> deferred)
    {
        // End-of-cell and end-of-section paragraphs are handled by their own routines and always
        // count as merged. Only MergeWithPrevious can report failure.
        if (paragraph.IsEndOfCell)
        {
            RemoveCellOfParagraph(paragraph, classifier);
            return true;
        }

        if (paragraph.IsEndOfSection)
        {
            MergeSectionBreak(paragraph, classifier);
            return true;
        }

        return MergeWithPrevious(paragraph, classifier, deferred);
    }

    private static void RemoveCellOfParagraph(Paragraph paragraph, NodeClassifier classifier)
    {
        // The row and table are read before the cell is removed, because they are needed
        // afterward.
        var cell = paragraph.fhet();
        var row = cell.ParentRow;
        ZenbeMex.Tables.Table table = row.ParentTable;
        cell.Remove();

        if (!row.fgzw())
        {
            // Revisions are gathered only in accept mode. With null, IsCellInserted is false for
            // every cell, so a row that still has cells is kept.
            var revisions = classifier.ewri() ? classifier.ewrg() : null;
            if (CanRemoveRow(row, revisions))
                row.Remove();
        }

        // The table goes too once its last row is gone.
        if (table != null && table.FirstRow == null)
            table.Remove();
    }

    /// <summary>
    /// True for a row with no cells. Otherwise every remaining cell must have an insertion revision
    /// and no deletion revision on its last paragraph, so a single unchanged cell keeps the row.
    /// </summary>
    private static bool CanRemoveRow(Row row, IList<Revision> revisions)
    {
        if (row.FirstCell == null)
            return true;

        foreach (Cell cell in row.Cells)
        {
            if (!IsCellInserted(cell, revisions) || IsCellDeleted(cell, revisions))
                return false;
        }

        return true;
    }

    private static bool IsCellInserted(Cell cell, IList<Revision> revisions)
    {
        return HasCellRevision(cell, revisions, RevisionType.Insertion);
    }

    private static bool IsCellDeleted(Cell cell, IList<Revision> revisions)
    {
        return HasCellRevision(cell, revisions, RevisionType.Deletion);
    }

    private static bool HasCellRevision(Cell cell, IList<Revision> revisions, RevisionType revisionType)
    {
        if (revisions == null)
            return false;

        foreach (Revision revision in revisions)
        {
            // A revision applies to the cell only when its ParentNode is the cell's last
            // paragraph.
            if (revision.RevisionType == revisionType && revision.ParentNode != null && cell.LastParagraph == revision.ParentNode)
                return true;
        }

        return false;
    }

    private static void MergeSectionBreak(Paragraph paragraph, NodeClassifier classifier)
    {
        var body = (Body)paragraph.fgyy();
        var section = body.ParentSection;
        // The next section, when present, takes in this section's content. When there is none, the
        // paragraph is merged backward instead.
        Section nextSection = (Section)section.NextSibling;
        if (nextSection != null)
        {
            Body nextBody = nextSection.Body;
            Paragraph firstParagraph = nextBody.FirstParagraph;
            // fcoa on the next body's first paragraph receives this paragraph's children.
            if (paragraph.HasChildNodes)
                ((CompositeNode)firstParagraph).fcoa(paragraph.FirstChild, null, null);

            // When the paragraph is not a direct child of the body, the body's content goes to the
            // next body with no reference node, and the mark gets bfvw(12).
            if (paragraph.ParentNode != body)
            {
                ((CompositeNode)nextBody).fcoa(body.FirstChild, null, null);
                paragraph.fhfb().bfvw(12);
            }
            else
            {
                ((CompositeNode)nextBody).fcoa(body.FirstChild, paragraph, null);
            }

            // Headers and footers move only when the next section has none of its own. Index 0 is
            // read on every pass, and the loop ends once InsertBefore has taken each one out of
            // section.HeadersFooters.
            if (nextSection.HeadersFooters.Count == 0)
            {
                while (section.HeadersFooters.Count > 0)
                {
                    HeaderFooter headerFooter = section.HeadersFooters[0];
                    nextSection.InsertBefore(headerFooter, nextSection.Body);
                }
            }

            section.Remove();
        }
        else if (!MergeWithPrevious(paragraph, classifier, null))
        {
            // MergeWithPrevious returns false only from the cross-SDT path, so the mark flags are
            // cleared only when that merge declines.
            ClearParagraphMarkRevisions(paragraph);
        }
    }

    private static bool MergeWithPrevious(Paragraph paragraph, NodeClassifier classifier, IList<Node> deferred)
    {
        // When previous is neither a paragraph nor a table (null or another node), target stays
        // null. The boundary move then does nothing, and MoveContentAndRemove clears the mark
        // flags or removes an empty source.
        var previous = paragraph.fgzg();
        var target = previous as Paragraph;
        if (target != null)
        {
            if (IsSdtBoundaryBetween(paragraph, target))
            {
                // Each side's container is the paragraph itself when it sits directly under the
                // common ancestor; otherwise it is the SDT child of that ancestor that holds it,
                // or null.
                var commonAncestor = (CompositeNode)Node.fgzf(paragraph, target);
                var sourceContainer = paragraph.ParentNode == commonAncestor ? paragraph : GetSdtChildOf(paragraph, commonAncestor);
                var targetContainer = target.ParentNode == commonAncestor ? target : GetSdtChildOf(target, commonAncestor);
                // If the cross-SDT merge is not allowed, the code falls through to the plain merge
                // below.
                if (CanMergeAcrossSdts(sourceContainer, targetContainer, paragraph, target, classifier))
                    return MergeAcrossSdts(paragraph, target, sourceContainer, targetContainer, classifier);
            }
        }
        else if (previous is ZenbeMex.Tables.Table)
        {
            // With a list supplied, a paragraph after a table is set aside for ResolveDocument's
            // second pass and counts as handled.
            if (deferred != null)
            {
                deferred.Add(paragraph);
                return true;
            }

            target = NodeUtils.GetFirstParagraph(paragraph);
        }

        MoveFollowingBoundaryNodes(paragraph, (CompositeNode)target);
        MoveContentAndRemove(paragraph, target);
        return true;
    }

    /// <summary>
    /// True only when the two parents differ and at least one of them is an SDT.
    /// </summary>
    private static bool IsSdtBoundaryBetween(Node first, Node second)
    {
        var firstParent = first.ParentNode;
        var secondParent = second.ParentNode;
        if (firstParent == secondParent)
            return false;

        if (firstParent.NodeType == NodeType.StructuredDocumentTag)
            return true;

        if (secondParent.NodeType == NodeType.StructuredDocumentTag)
            return true;

        return false;
    }

    private static bool CanMergeAcrossSdts(CompositeNode sourceContainer, CompositeNode targetContainer, Paragraph source, Paragraph target, NodeClassifier classifier)
    {
        // A null container means GetSdtChildOf met a non-SDT before reaching the common ancestor.
        if (sourceContainer == null)
            return false;
        if (targetContainer == null)
            return false;

        // A source that is its own container also needs a non-null fcog().
        if (sourceContainer == source && source.fcog() == null)
            return false;

        if (HasUnresolvedSdtContent(source, sourceContainer, classifier))
            return false;

        if (HasUnresolvedSdtContent(target, targetContainer, classifier))
            return false;

        return true;
    }

    /// <summary>
    /// Moves the run of following siblings that have a boundary type, stopping at the first sibling
    /// that does not. Structured-tag markers in the run are skipped but do not stop the walk. The
    /// next sibling is read before each move because the move changes NextSibling.
    /// </summary>
    private static void MoveFollowingBoundaryNodes(Node node, CompositeNode target)
    {
        if (target == null)
            return;

        var current = node.NextSibling;
        Node lastInserted = null;
        while (current != null && NodeUtils.HasBoundaryType(current))
        {
            var moved = current;
            current = current.NextSibling;
            if (NodeUtils.IsStructuredTagMarker(moved))
                continue;

            target.InsertAfter(moved, lastInserted);
            lastInserted = moved;
        }
    }

    /// <summary>
    /// A source that still has children after fcoa is kept with only its mark flags cleared. An
    /// empty source is removed if it is still attached.
    /// </summary>
    private static void MoveContentAndRemove(Paragraph source, Paragraph target)
    {
        if (source.HasChildNodes && target != null)
            ((CompositeNode)target).fcoa(source.FirstChild, null, null);

        if (source.HasChildNodes)
            ClearParagraphMarkRevisions(source);
        else if (source.ParentNode != null)
            source.Remove();
    }

    /// <summary>
    /// Applies only when the container is an SDT. Walks up from the paragraph through SDT ancestors
    /// until it reaches the container; for every related SDT of each ancestor (from ewqx), any
    /// paragraph for which ewqw is false makes the content unresolved. Reaching a non-SDT first
    /// returns false.
    /// </summary>
    private static bool HasUnresolvedSdtContent(Paragraph paragraph, CompositeNode container, NodeClassifier classifier)
    {
        if (container.NodeType != NodeType.StructuredDocumentTag)
            return false;

        Node current = paragraph;
        do
        {
            current = current.ParentNode;
            if (current == null || current.NodeType != NodeType.StructuredDocumentTag)
                return false;

            foreach (StructuredDocumentTag related in classifier.ewqx((StructuredDocumentTag)current))
            {
                foreach (Node child in related.GetChildNodes(NodeType.Paragraph, true))
                {
                    if (!classifier.ewqw(child))
                        return true;
                }
            }
        } while (current != container);

        return false;
    }

    /// <summary>
    /// Climbs through SDT ancestors only. Example: a paragraph in sdtA, which is in sdtB, which is
    /// in Body, with Body as ancestor, returns sdtB. A non-SDT or a missing parent on the way gives
    /// null.
    /// </summary>
    private static CompositeNode GetSdtChildOf(Node node, CompositeNode ancestor)
    {
        if (ancestor == null)
            return null;

        do
        {
            node = node.ParentNode;
            if (node == null || node.NodeType != NodeType.StructuredDocumentTag)
                return null;
        } while (node.ParentNode != ancestor);

        return (CompositeNode)node;
    }

    /// <summary>
    /// Passes both values used on the reject side (12, 13) and both used on the accept side (14,
    /// 15) to bfvw.
    /// </summary>
    internal static void ClearFormatRevisions(FontProperties properties)
    {
        properties.bfvw(12);
        properties.bfvw(14);
        properties.bfvw(13);
        properties.bfvw(15);
    }

    internal static void ClearAllRevisionFlags(FontProperties properties)
    {
        ClearFormatRevisions(properties);
        // Adds the same 10010 value that ResolveRow passes for cells.
        properties.bfvw(10010);
    }

    private static void ClearParagraphMarkRevisions(Paragraph paragraph)
    {
        ClearFormatRevisions(paragraph.fhfb());
    }

    /// <summary>
    /// Returns false only when the source is unchanged and some paragraph in a shared target SDT
    /// satisfies ewqw. Every other early exit clears the source's mark flags and reports success
    /// without moving anything. A full merge unwraps both SDTs into their paragraphs, moves the
    /// nodes between the two into target, then appends the source's content and removes the source.
    /// </summary>
    private static bool MergeAcrossSdts(Paragraph source, Paragraph target, CompositeNode sourceContainer, CompositeNode targetContainer, NodeClassifier classifier)
    {
        if (sourceContainer != source && !IsSoleChild(source, sourceContainer))
        {
            ClearParagraphMarkRevisions(source);
            return true;
        }

        // Unchanged means the mark has neither atih() nor atig().
        bool isUnchanged = !source.fhfb().atih() && !source.fhfb().atig();

        if (isUnchanged && targetContainer != target)
        {
            // The matcher starts from the source's last child, or from the source when it is
            // empty; accept mode passes false as the second argument.
            var range = NodeFinder.CreateNodeMatcher(source.HasChildNodes ? source.LastChild : source, !classifier.ewri());
            if (range != null && range.cbvc() != null)
            {
                if (range.cbvc().fgzg(target) || range.cbvc().fgza(target))
                {
                    GetSdtChildOf(source, target);
                    return true;
                }
            }
        }

        if (targetContainer != target && !IsSoleChild(target, targetContainer))
        {
            if (isUnchanged)
            {
                foreach (Node child in targetContainer.GetChildNodes(NodeType.Paragraph, true))
                {
                    if (classifier.ewqw(child))
                        return false;
                }
            }

            ClearParagraphMarkRevisions(source);
            return true;
        }

        // Declared outside the loop so the reverse walk below can reuse it to hold the saved
        // previous sibling.
        Node sibling;
        for (sibling = sourceContainer.NextSibling; sibling != targetContainer; sibling = sibling.NextSibling)
        {
            // Boundary nodes and SDTs whose fcoe() is null may lie between the two containers; any
            // other sibling blocks the full merge.
            if (NodeUtils.HasBoundaryType(sibling) || (sibling.NodeType == NodeType.StructuredDocumentTag && ((CompositeNode)sibling).fcoe() == null))
                continue;

            ClearParagraphMarkRevisions(source);
            return true;
        }

        if (sourceContainer != source)
            MoveSdtIntoParagraph(source, (StructuredDocumentTag)sourceContainer, classifier);

        if (targetContainer != target)
            MoveSdtIntoParagraph(target, (StructuredDocumentTag)targetContainer, classifier);

        // Walks back from target's previous sibling to source, saving each previous sibling before
        // the move. SDTs are detached and switched to MarkupLevel.Inline before being inserted
        // into target.
        for (Node current = target.PreviousSibling; current != source; current = sibling)
        {
            sibling = current.PreviousSibling;
            if (current.NodeType == NodeType.StructuredDocumentTag)
            {
                current.Remove();
                ((StructuredDocumentTag)current).fgty(MarkupLevel.Inline);
            }

            target.InsertAfter(current, null);
        }

        ((CompositeNode)target).fcoa(source.FirstChild, null, null);

        source.Remove();
        return true;
    }

    private static void MoveSdtIntoParagraph(Paragraph paragraph, StructuredDocumentTag sdt, NodeClassifier classifier)
    {
        // The cast requires that the paragraph's parent is an SDT; the paragraph's content is
        // passed to fcnz on that parent before the paragraph's next sibling.
        var parentSdt = (StructuredDocumentTag)paragraph.ParentNode;
        Node nextSibling = paragraph.NextSibling;
        sdt.fgzb(paragraph);
        sdt.Remove();
        sdt.fgty(MarkupLevel.Inline);
        ((CompositeNode)parentSdt).fcnz(paragraph.FirstChild, null, nextSibling);
        paragraph.AppendChild<StructuredDocumentTag>(sdt);
        // The parent SDT goes on the ewre() list, which CloseSdts processes at the end of
        // ResolveDocument.
        classifier.ewre().Add(parentSdt);
    }

    private static bool IsSoleChild(CompositeNode child, CompositeNode container)
    {
        // True when fcoe() and fcof() both return the given child.
        return container.fcoe() == child && container.fcof() == child;
    }

    private static void RestoreSdtRanges(NodeClassifier classifier)
    {
        // Only SDTs whose fcoe() is null are rebuilt. Appending starts at the deepest last nested
        // SDT, and last moves to each related SDT even when it was not appended, so the final
        // fgtz() call lands on the last related SDT.
        foreach (StructuredDocumentTag sdt in classifier.ewrf())
        {
            if (sdt.fcoe() == null)
            {
                var last = GetLastNestedSdt(sdt);

                foreach (StructuredDocumentTag related in classifier.ewqx(sdt))
                {
                    if (CanAppendSdt(related, sdt, classifier))
                        last.AppendChild<StructuredDocumentTag>(related);

                    last = related;
                }

                last.fgtz();
            }
        }
    }

    private static StructuredDocumentTag GetLastNestedSdt(StructuredDocumentTag sdt)
    {
        // Index -1 with deep search picks the last SDT descendant; the SDT itself is returned when
        // it has none.
        var nested = (StructuredDocumentTag)sdt.GetChild(NodeType.StructuredDocumentTag, -1, true);
        if (nested == null)
            return sdt;

        return nested;
    }

    private static bool CanAppendSdt(StructuredDocumentTag part, StructuredDocumentTag first, NodeClassifier classifier)
    {
        Node previous;
        // The backward pre-order walk stops at first or any node IsSameOrContained relates to it.
        // Any IHeaderFooterPair met on the way for which ewqw is false blocks the append.
        for (previous = part.PreviousPreOrder(first.Document); previous != null && !NodeUtils.IsSameOrContained(previous, first); previous = previous.PreviousPreOrder(first.Document))
        {
            if (previous is IHeaderFooterPair && !classifier.ewqw(previous))
                return false;
        }

        // Block-level parts are appended once the walk passes. Inline parts need ewqv(first), and
        // then a bookmark check.
        if (part.Level != MarkupLevel.Inline)
            return true;

        if (!classifier.ewqv(first))
            return false;

        var range = NodeFinder.CreateNodeMatcher(part, !classifier.ewri());

        if (!range.cbvd())
            return true;

        // Accept mode searches with ChangeKind.Right and reject mode with ChangeKind.Left. If no
        // bookmark with the range's name exists, the part is appended.
        var kind = classifier.ewri() ? ChangeKind.Right : ChangeKind.Left;

        if (NodeFinder.FindBookmarkByName(part.Document, range.cbvb().anjs(), kind) == null)
            return true;

        Node current;
        // The empty loop skips non-paragraphs and paragraphs for which ewqw holds, and stops at
        // the first other paragraph or at null.
        for (current = part.fgzg(); current != null && (current.NodeType != NodeType.Paragraph || classifier.ewqw(current)); current = current.fgzg())
        { 
        }

        return current == null || !classifier.ewqv(current, true);
    }

    private static void CloseSdts(IList<StructuredDocumentTag> sdts)
    {
        // Unlike the lists drained earlier, this list is not cleared here.
        foreach (StructuredDocumentTag sdt in sdts)
            GetLastNestedSdt(sdt).fgtz();
    }

    private static void RemoveMoveRanges(DocumentBase document)
    {
        RemoveMoveRangesOfType(document, NodeType.MoveFromRangeStart);
        RemoveMoveRangesOfType(document, NodeType.MoveToRangeStart);
    }

    private static void RemoveMoveRangesOfType(DocumentBase document, NodeType nodeType)
    {
        // Each marker becomes a StructureRange, and cbvg runs only when cbve() holds.
        foreach (Node node in document.GetChildNodes(nodeType, true).fhao())
        {
            StructureRange range = new StructureRange((MoveMarkerBase)node);
            if (range.cbve())
                range.cbvg();
        }
    }
}
