/*
 * Accepts or rejects tracked revisions on one document node, then removes or restructures the
 * content that this leaves behind. AcceptReject picks a handler by node kind. Each handler settles
 * the property revisions, strips a pair of revision attributes and, if the remaining state is a
 * removable revision, queues the node through callback.AcceptNode. The callback gathers queued
 * nodes, paragraph marks, rows and SDTs. FinalCleanup drains them in a fixed order, merging
 * paragraphs and sections, removing cells, rows and tables, and restoring split content controls.
 * Move revisions also walk the move range through NodeRemovalChecker so that partly moved content
 * is corrected.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Markup;
using ZenbeMex.Tables;

internal static class RevisionHelper
{
    /// <summary>
    /// The first matching type test wins, so any node implementing IRunPrHolder takes the run path
    /// even if it also matches a later test. A node of none of these kinds changes nothing. The
    /// Scope stays open over the document until after cleanup and is disposed even if a handler
    /// throws.
    /// </summary>
    internal static void AcceptReject(Node node, RevisionCallback callback)
    {
        callback.AssertCheckpoint(node);

        using (new Scope(node.Document))
        {
            if (node is IRunPrHolder)
                AcceptRejectRun(node, callback);
            else if (node is Paragraph)
                AcceptRejectParagraph(node, callback);
            else if (node is Section)
                AcceptRejectSection(node, callback);
            else if (node is Row)
                AcceptRejectRow(node, callback);
            else if (node is Cell)
                AcceptRejectCell(node, callback);
            else if (node is StructuredDocumentTag)
                AcceptRejectSdt(node, callback);

            // With many revisions, cleanup is not run per node; queued work stays in the callback
            // until FinalCleanup is called separately.
            if (callback.IsSingleRevision())
                FinalCleanup(callback, node.Document);
        }
    }

    /// <summary>
    /// Removes the nodes and paragraph marks collected while accepting or rejecting revisions.
    /// </summary>
    internal static void FinalCleanup(RevisionCallback callback, DocumentBase doc)
    {
        // Collects paragraphs whose mark is followed by a table. They are joined only after rows
        // and detached nodes are gone, in the second RemoveParagraphMarks pass, which gets no
        // deferred list and so joins them directly.
        var deferredParagraphs = new List<Node>();

        // The order matters: fake-revision flags first, then queued nodes with their containers,
        // paragraph marks, rows, detached nodes, deferred marks, split SDTs and placeholders. Each
        // remover clears its collection, so a later call does not process the same items again.
        RemoveRevisionSDT(callback.GetRevisionSDTBook());
        RemoveNodesWithContainers(callback.GetNodesToRemove(), callback);
        RemoveParagraphMarks(callback.GetParagraphMarksToRemove(), callback, deferredParagraphs);
        RemoveRows(callback.GetRowsToRemove());
        RemoveNodes(callback.GetNodesToDetach());
        RemoveParagraphMarks(deferredParagraphs, callback, null);
        RestoreSplitSdts(callback);
        ResetAcceptedAndRejectedTags(callback.GetStructuredDocumentTags());

        if (callback.IsSingleRevision())
        {
            // In single-revision mode only the tracker of the current move is cleared. In batch
            // mode every move range start in the document is re-examined instead.
            MoveRevisionInfo tracker = callback.GetRevInfo();
            if (tracker != null && tracker.HasElementsToClear())
            {
                tracker.ClearTrackingState();
                return;
            }
        }
        else
        {
            CorrectMovingMarks(doc);
        }
    }

    /// <summary>
    /// Determines if a node is affected by tracked revision changes.
    /// </summary>
    internal static bool IsAffectedByRevision(Node node)
    {
        // The checks run from general to specific, and each later check runs only if no revision
        // has been found yet. Example: a paragraph whose ParaPr carries no revision but whose mark
        // is deleted returns true through IsMarkDeleted.
        bool hasRevision = false;
        IRevisionCount revisionCount = GetRevisionCount(node);

        if (revisionCount != null)
        {
            hasRevision = revisionCount.HasRevision() || revisionCount.HasRevisionProperty();
        }

        if (!hasRevision && node is Paragraph)
        {
            Paragraph para = (Paragraph)node;
            hasRevision = para.IsMarkDeleted();
            hasRevision |= para.GetParaMarkRunPr().HasRevisionProperty();
        }

        if (!hasRevision && node is FieldEnd)
        {
            hasRevision = ((FieldEnd)node).GetFieldPr().IsRevised();
        }

        if (!hasRevision && node is StructuredDocumentTag)
        {
            var sdt = (StructuredDocumentTag)node;
            hasRevision = sdt.GetRunPr().HasRevision() ||
                          sdt.GetSdtPr().HasRevision();
            hasRevision |= sdt.GetSdtPr().HasRevisionProperty();
        }

        return hasRevision;
    }

    internal static bool ContainsRevisions(Node node)
    {
        // True when FindNode returns any node that RevisionNodeMatcher matches.
        return NodeUtil.FindNode(node, new RevisionNodeMatcher()) != null;
    }

    #region Attribute Getters

    internal static IRevisionCount GetRevisionCount(Node node)
    {
        // Each getter casts with 'as' and returns null for other node kinds, so the first kind
        // that matches supplies the result. For a node of none of these kinds the result is null.
        // Both the run and SDT getters return RunPr.
        IRevisionCount count = GetRunPropCount(node);
        if (count == null)
            count = GetParaPropCount(node);
        if (count == null)
            count = GetSectionPropCount(node);
        if (count == null)
            count = GetRowPropCount(node);
        if (count == null)
            count = GetCellPropCount(node);
        if (count == null)
            count = GetSdtPhPrCount(node);

        return count;
    }

    private static RunPr GetRunPropCount(Node node)
    {
        var holder = node as IRunPrHolder;
        return holder?.GetRunPr();
    }

    private static ParaPr GetParaPropCount(Node node)
    {
        var para = node as Paragraph;
        return para?.GetParaPr();
    }

    private static SectPr GetSectionPropCount(Node node)
    {
        var section = node as Section;
        return section?.GetSectPr();
    }

    private static RowPr GetRowPropCount(Node node)
    {
        var row = node as Row;
        return row?.GetRowPr();
    }

    private static CellPr GetCellPropCount(Node node)
    {
        var cell = node as Cell;
        return cell?.GetCellPr();
    }

    private static RunPr GetSdtPhPrCount(Node node)
    {
        var sdt = node as StructuredDocumentTag;
        return sdt?.GetRunPr();
    }
    #endregion

    #region Acceptance/Rejection Handlers
    /// <summary>
    /// An SDT has two revision sources: property changes on its SdtPr and content revisions carried
    /// by its RunPr. The content revision may queue the SDT itself for removal.
    /// </summary>
    private static void AcceptRejectSdt(Node node, RevisionCallback callback)
    {
        var sdt = (StructuredDocumentTag)node;

        if (callback.IsAccepting())
        {
            sdt.GetSdtPr().AcceptRevProperties();
            AcceptTextRevision(sdt, sdt.GetRunPr(), callback);
        }
        else
        {
            sdt.GetSdtPr().RejectRevProperties();
            RejectTextRevision(sdt, sdt.GetRunPr(), callback);
        }
    }

    private static void AcceptRejectCell(Node node, RevisionCallback callback)
    {
        var cell = (Cell)node;

        if (callback.IsAccepting())
            AcceptTextRevision(cell, cell.GetCellPr(), callback);
        else
            RejectTextRevision(cell, cell.GetCellPr(), callback);
    }

    /// <summary>
    /// Sections only carry property revisions; they are never queued here. Removing a section
    /// happens through its end paragraph mark in JoinSectionWithNext.
    /// </summary>
    private static void AcceptRejectSection(Node node, RevisionCallback callback)
    {
        SectPr sectPr = ((Section)node).GetSectPr();

        if (callback.IsAccepting())
            sectPr.AcceptRevProperties();
        else
            sectPr.RejectRevProperties();
    }

    private static void AcceptRejectParagraph(Node node, RevisionCallback callback)
    {
        var paragraph = (Paragraph)node;

        if (callback.IsAccepting())
            AcceptTextParaRunRevision(paragraph, callback);
        else
            RejectTextParaRunRevision(paragraph, callback);
    }

    private static void AcceptRejectRun(Node node, RevisionCallback callback)
    {
        // A detached run has no tree to be removed from, so it is skipped without touching its
        // properties.
        if (node.ParentNode == null)
            return;

        if (callback.IsAccepting())
            AcceptTextFldsRunsRevision(node, callback);
        else
            RejectTextFldsRunsRevision(node, callback);
    }

    private static void AcceptRejectRow(Node node, RevisionCallback callback)
    {
        var row = (Row)node;

        if (callback.IsAccepting())
            AcceptTextRevision(row, row.GetRowPr(), callback);
        else
            RejectTextRevision(row, row.GetRowPr(), callback);

        // After the row's own revision, each cell whose CellPr is non-default and has a format
        // revision loses attribute 10010. This is the same key that RemoveAllRevisionMarks clears.
        foreach (Node child in row.Cells)
        {
            CellPr cellPr = ((Cell)child).GetCellPr();
            if (IsInQuirksMode(cellPr))
                cellPr.RemoveAttr(10010);
        }
    }

    private static bool IsInQuirksMode(CellPr cellPr)
    {
        return !cellPr.IsDefault() && ((IRevisionCount)cellPr).GetFormatRevision() != null;
    }

    #endregion

    #region Revision Group Acceptance

    private static void AcceptTextRevision(Node node, IRevisionCount newCount, RevisionCallback callback)
    {
        // Property changes are settled first. The removal test then runs after attributes 14 and
        // 15 are stripped, so it sees the state without them.
        newCount.AcceptRevProperties();
        newCount.RemoveAttr(14);
        newCount.RemoveAttr(15);

        if (ShouldAcceptTextRevision(newCount, callback))
        {
            callback.AcceptNode(node);

            if (newCount.IsMoveFrom())
                AddRevisionMoveCorrection(callback);
        }
    }

    private static void AcceptTextParaRunRevision(Paragraph paragraph, RevisionCallback callback)
    {
        // Both the paragraph's own properties and its mark's run properties are settled. In single
        // format-change mode the method stops there, so insertion and deletion state on the mark
        // stays untouched.
        paragraph.GetParaPr().AcceptRevProperties();
        paragraph.GetParaPr().RemoveAttr(1125);

        RunPr countSpec = paragraph.GetParaMarkRunPr();
        countSpec.AcceptRevProperties();

        if (callback.IsSingleRevision() && callback.GetRevisionType() == RevisionType.FormatChange)
            return;

        countSpec.RemoveAttr(14);
        countSpec.RemoveAttr(15);

        if (ShouldAcceptTextRevision(countSpec, callback))
        {
            AcceptParaAndRunRevision(paragraph, callback, countSpec.IsMoveFrom());
        }
    }

    private static void AcceptParaAndRunRevision(Paragraph para, RevisionCallback callback, bool isMove)
    {
        // For a move whose tracker has a parent, the whole paragraph is queued if the checker
        // cannot remove the range, if every move node inside it carries the move revision, or if
        // no following node in the move root lacks it. Otherwise only attribute 15 (accept) or 13
        // (reject) is stripped from the mark and the paragraph stays. The null check on revInfo is
        // skipped when isMove is false because && short-circuits.
        MoveRevisionInfo revInfo = callback.GetRevInfo();
        if (isMove && revInfo.HasParent())
        {
            var checker = new NodeRemovalChecker(revInfo);

            if (!checker.CanBeRemoved() || !CanRemoveAllTrackedRunsOfPara(para, revInfo.IsAccept())
                || CanBeRemovedEntireParagraph(para, callback))
            {
                callback.AcceptNode(para);
                AddRevisionMoveCorrection(callback);
            }
            else
            {
                int revId = revInfo.IsAccept() ? 15 : 13;
                para.GetParaMarkRunPr().RemoveAttr(revId);
                para.GetParaMarkRunPr().NormalizeAttrs();
            }
        }
        else
        {
            callback.AcceptNode(para);
        }
    }

    private static bool CanBeRemovedEntireParagraph(Paragraph para, RevisionCallback callback)
    {
        MoveRevisionInfo revInfo = callback.GetRevInfo();
        // Walks the following nodes while they lie inside the move root. Returns false at the
        // first move node lacking the side's move revision, and true when there is none, including
        // when no node follows.
        Node next = para.NextNode();
        while (next != null && next.IsInside(revInfo.GetNodeRoot()))
        {
            if (DetectObservedRevision(next, revInfo.IsAccept()))
                return false;

            next = next.NextNode();
        }

        return true;
    }

    internal static bool DetectRevision(Node node, bool isAccept)
    {
        // Accepting looks for move-from and rejecting looks for move-to. A node that is not an
        // IMoveRevisionNode never counts as carrying the revision.
        var countSpec = node as IMoveRevisionNode;
        if (countSpec == null)
            return false;
        return isAccept ? countSpec.GetMoveFromRevision() != null : countSpec.GetMoveToRevision() != null;
    }

    private static bool DetectObservedRevision(Node node, bool isAccept)
    {
        // Inverse test: a move node without the side's move revision. Non-move nodes also return
        // false here, so they count neither way.
        var countSpec = node as IMoveRevisionNode;
        if (countSpec == null) 
            return false;
        return isAccept ? countSpec.GetMoveFromRevision() == null : countSpec.GetMoveToRevision() == null;
    }

    private static bool CanRemoveAllTrackedRunsOfPara(CompositeNode rev, bool isAccept)
    {
        // Depth-first; returns true as soon as any descendant at any depth is a move node without
        // the side's move revision. Example: when accepting, runs A (move-from) and B (no move)
        // give true because of B; if both are move-from the result is false.
        foreach (Node child in rev)
        {
            if (DetectObservedRevision(child, isAccept))
                return true;

            if (child.IsComposite && CanRemoveAllTrackedRunsOfPara((CompositeNode)child, isAccept))
                return true;
        }

        return false;
    }

    private static void AcceptTextFldsRunsRevision(Node node, RevisionCallback callback)
    {
        RunPr count = ((IRunPrHolder)node).GetRunPr();

        // Unlike the reject path, accepting passes the text kind derived from the node's text into
        // AcceptRevProperties.
        count.AcceptRevProperties(Run.GetTextKind(node.GetText()));
        count.RemoveAttr(1125);

        if (callback.IsSingleRevision() && callback.GetRevisionType() == RevisionType.FormatChange)
            return;

        count.RemoveAttr(14);
        count.RemoveAttr(15);

        if (ShouldAcceptTextRevision(count, callback))
        {
            // A field character is not queued alone: every code node of its field that holds run
            // properties is queued instead.
            var fieldChar = node as FieldChar;
            if (fieldChar != null)
                RejectFields(fieldChar, callback);
            else
                callback.AcceptNode(node);

            if (count.IsMoveFrom())
                AddRevisionMoveCorrection(callback);
        }
    }

    #endregion

    #region Revision Group Rejections

    private static void RejectTextRevision(Node node, IRevisionCount newCount, RevisionCallback callback)
    {
        // Mirror of AcceptTextRevision: strips attributes 12 and 13 and treats inserted or move-to
        // content as removable.
        newCount.RejectRevProperties();
        newCount.RemoveAttr(12);
        newCount.RemoveAttr(13);

        if (ShouldRejectTextRevision(newCount, callback))
        {
            callback.AcceptNode(node);

            if (newCount.IsMoveTo())
                AddRevisionMoveCorrection(callback);
        }
    }

    /// <summary>
    /// Mirror of the accept path. The move flag passed on is IsMoveTo, so move-to content triggers
    /// the move correction.
    /// </summary>
    private static void RejectTextParaRunRevision(Paragraph paragraph, RevisionCallback callback)
    {
        paragraph.GetParaPr().RejectRevProperties();
        paragraph.GetParaPr().RemoveAttr(1125);

        RunPr countSpec = paragraph.GetParaMarkRunPr();
        countSpec.RejectRevProperties();

        if (callback.IsSingleRevision() && callback.GetRevisionType() == RevisionType.FormatChange)
            return;

        countSpec.RemoveAttr(12);
        countSpec.RemoveAttr(13);

        if (ShouldRejectTextRevision(countSpec, callback))
            AcceptParaAndRunRevision(paragraph, callback, countSpec.IsMoveTo());
    }

    private static void RejectTextFldsRunsRevision(Node node, RevisionCallback callback)
    {
        RunPr count = ((IRunPrHolder)node).GetRunPr();

        count.RejectRevProperties();
        count.RemoveAttr(1125);

        if (callback.IsSingleRevision() && callback.GetRevisionType() == RevisionType.FormatChange)
            return;

        count.RemoveAttr(12);
        count.RemoveAttr(13);

        if (ShouldRejectTextRevision(count, callback))
        {
            var fieldChar = node as FieldChar;
            if (fieldChar != null)
                RejectFields(fieldChar, callback);
            else
                callback.AcceptNode(node);

            if (count.IsMoveTo())
                AddRevisionMoveCorrection(callback);
        }
    }

    private static void RejectFields(FieldChar fieldChar, RevisionCallback callback)
    {
        // The field is rebuilt from the start found for this character, so a separator or end
        // character queues the same code nodes. Code nodes without run properties are left in
        // place.
        var field = new Field(FieldUtil.GetFieldStart(fieldChar));

        foreach (Node child in field.GetCodeNodes())
        {
            var holder = child as IRunPrHolder;
            if (holder != null && holder.GetRunPr() != null)
                callback.AcceptNode(child);
        }
    }
    #endregion

    #region Helper Methods

    private static void RemoveNodesWithContainers(ICollection<Node> nodesToRemove, RevisionCallback callback)
    {
        // Each node must still be attached, because its parent is read before Remove and then
        // examined.
        foreach (Node node in nodesToRemove)
            RemoveNodeAndContainer(node, callback);

        nodesToRemove.Clear();
    }

    private static void RemoveParagraphMarks(IList<Node> paragraphs, RevisionCallback callback, IList<Node> deferred)
    {
        // kept holds the latest paragraph whose mark could not be removed, and it is retried once
        // a later removal succeeds. Example: P1 fails, then P2 succeeds, so P1 is retried and kept
        // is reset if that works. Only the latest failure is remembered: if P1 and P2 both fail,
        // P1 is not retried.
        Paragraph kept = null;
        foreach (Paragraph para in paragraphs)
        {
            if (!RemoveParagraphMark(para, callback, deferred))
                kept = para;
            else if (kept != null && RemoveParagraphMark(kept, callback, deferred))
                kept = null;
        }

        paragraphs.Clear();
    }

    private static void RemoveRows(IList<Node> rows)
    {
        // RemoveNodeFromTree ignores rows that are already detached, for example by an earlier
        // cell removal.
        foreach (Node node in rows)
            RemoveNodeFromTree((Row)node);

        rows.Clear();
    }

    private static void RemoveNodes(IList<Node> nodesToRemove)
    {
        foreach (Node node in nodesToRemove)
            RemoveNodeFromTree(node);

        nodesToRemove.Clear();
    }

    private static void RemoveRevisionSDT(IList<Node> sdtToRemove)
    {
        // These SDTs are not removed from the tree; only their fake-revision flag is cleared.
        foreach (Node node in sdtToRemove)
            RemoveFakeRevisionSdt((StructuredDocumentTag)node);

        sdtToRemove.Clear();
    }

    private static void RemoveNodeFromTree(Node node)
    {
        if (node.ParentNode != null)
            node.Remove();
    }

    private static void RemoveNodeAndContainer(Node node, RevisionCallback callback)
    {
        CompositeNode parent = node.ParentNode;
        node.Remove();

        // Only smart tag and comment parents are removed along with the node. Other parents stay
        // even if they become empty.
        if (parent.NodeType == NodeType.SmartTag || parent.NodeType == NodeType.Comment)
            RemoveContainer(parent, parent.NodeType, callback);
    }

    private static void RemoveFakeRevisionSdt(StructuredDocumentTag sdt)
    {
        sdt.SetFakeRevision(false);
    }

    private static void RemoveContainer(CompositeNode container, NodeType type, RevisionCallback callback)
    {
        // Only IsKeptNode can stop removal; whether the container still has other children is not
        // tested. If the parent is of the same type, the parent is handled first, so a chain of
        // nested containers of one type is removed up to the first kept one.
        if (callback.IsKeptNode(container, false))
            return;

        if (container.ParentNode == null)
            return;

        if (container.ParentNode.NodeType == type)
            RemoveContainer(container.ParentNode, type, callback);

        container.Remove();
    }

    #endregion

    #region Move Range Correction

    private static void AddRevisionMoveCorrection(RevisionCallback callback)
    {
        // Does nothing when the tracker has no parent or when the checker can remove the whole
        // range. Otherwise it walks the range from the current node and stops at the first move
        // node that still carries the side's revision. Removable nodes are queued, and a split end
        // SDT triggers JoinMovedSdts.
        MoveRevisionInfo revInfo = callback.GetRevInfo();
        if (!revInfo.HasParent())
            return;

        var checker = new NodeRemovalChecker(revInfo);
        if (checker.CanBeRemoved())
            return;

        Node node = NextNodeInRange(callback.GetCurrentNode(), checker);
        while (node != null)
        {
            if (node is IMoveRevisionNode)
            {
                if (DetectRevision(node, revInfo.IsAccept()))
                    break;

                if (CanRemoveNodeInRange(node, checker))
                    callback.AcceptNode(node);
                else if (IsRangeEndSdt(node, checker))
                    callback.JoinMovedSdts((StructuredDocumentTag)checker.GetStartNode(), (StructuredDocumentTag)checker.GetEndNode(), checker.GetMoveKind());
            }

            node = NextNodeInRange(node, checker);
            // NextNodeInRange can restart from the checker's restart node, so reaching the
            // starting node again ends the walk instead of looping.
            if (node == callback.GetCurrentNode())
                break;
        }
    }

    private static bool CanRemoveNodeInRange(Node node, NodeRemovalChecker checker)
    {
        // An SDT is kept if the range start is covered or it is the start SDT, and it is removable
        // unless it is the end SDT. Other nodes are removable only if they are paragraphs or run
        // holders. Nothing is removable in an empty range, and the paragraph holding the end
        // marker or the end paragraph is never removed.
        if (node.NodeType == NodeType.StructuredDocumentTag)
        {
            var sdt = (StructuredDocumentTag)node;
            if (checker.IsStartCovered() || (checker.HasStartSdt() && checker.IsStartSdt(sdt)))
                return false;

            return !checker.HasEndSdt() || !checker.IsEndSdt(sdt);
        }

        bool isParagraph = node.NodeType == NodeType.Paragraph;
        if (!isParagraph && !(node is IRunPrHolder))
            return false;

        if (isParagraph && checker.GetEndMarker().Contains(node))
            return false;

        if (checker.IsRangeEmpty())
            return false;

        return !isParagraph || !checker.HasEndParagraph() || !checker.IsEndParagraph((Paragraph)node);
    }

    private static bool IsRangeEndSdt(Node node, NodeRemovalChecker checker)
    {
        // The final check guarantees the range starts at an SDT, which is what makes the cast of
        // GetStartNode in AddRevisionMoveCorrection valid.
        return node.NodeType == NodeType.StructuredDocumentTag
               && checker.IsSplitAtEnd()
               && checker.IsEndSdt((StructuredDocumentTag)node)
               && checker.GetStartNode().NodeType == NodeType.StructuredDocumentTag;
    }

    private static Node NextNodeInRange(Node node, NodeRemovalChecker checker)
    {
        // Children come before parents: the walk moves to the first leaf of the next sibling,
        // climbs to the parent after the last child, and jumps to the restart node's first leaf at
        // the root. It also climbs instead of moving sideways once the node is or contains the end
        // marker.
        if (checker.GetState().IsFinished())
            return null;

        if (!NodeUtil.IsSameOrInside(checker.GetEndMarker(), node) && node.NextSibling != null)
            return GetFirstLeaf(node.NextSibling);

        Node parent = node.ParentNode;
        if (parent != checker.GetRootNode())
            return parent;

        return GetFirstLeaf(checker.GetRestartNode());
    }

    private static Node GetFirstLeaf(Node node)
    {
        // Example: a paragraph holding a run yields the run (or that run's first leaf). An empty
        // paragraph yields the paragraph itself.
        while (node.IsComposite && ((CompositeNode)node).HasChildNodes)
            node = ((CompositeNode)node).FirstChild;

        return node;
    }

    #endregion

    #region Paragraph Mark Removal

    private static bool RemoveParagraphMark(Paragraph para, RevisionCallback callback, IList<Node> deferred)
    {
        // Cell-end and section-end marks always count as removed. Only the ordinary paragraph join
        // can report failure.
        if (para.IsEndOfCell)
        {
            RemoveCellOfParagraph(para, callback);
            return true;
        }

        if (para.IsEndOfSection)
        {
            JoinSectionWithNext(para, callback);
            return true;
        }

        return JoinWithNextParagraph(para, callback, deferred);
    }

    private static void RemoveCellOfParagraph(Paragraph para, RevisionCallback callback)
    {
        Cell cell = para.GetParentCell();
        Row row = cell.ParentRow;
        // The table is read before the row is removed, because afterwards the row may no longer
        // reach it.
        Table table = row.ParentTable;

        cell.Remove();

        if (!row.IsProtected())
        {
            // When rejecting, no revision list is passed, so no cell counts as inserted and the
            // row is removed only if the cell removal left it empty.
            IList<Revision> revisions = callback.IsAccepting() ? callback.GetRevisions() : null;
            if (CanRemoveRow(row, revisions))
                row.Remove();
        }

        if (table != null && table.FirstRow == null)
            table.Remove();
    }

    private static bool CanRemoveRow(Row row, IList<Revision> revisions)
    {
        // A row is removable when it has no cells, or when every remaining cell is inserted and
        // none is deleted.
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

    private static bool HasCellRevision(Cell cell, IList<Revision> revisions, RevisionType type)
    {
        // A cell's revision is found through its last paragraph, the revision's parent node. This
        // is a linear scan for each cell.
        if (revisions == null)
            return false;

        foreach (Revision revision in revisions)
        {
            if (revision.RevisionType == type && revision.ParentNode != null && cell.LastParagraph == revision.ParentNode)
                return true;
        }

        return false;
    }

    private static void JoinSectionWithNext(Paragraph para, RevisionCallback callback)
    {
        var body = (Body)para.GetParentStory();
        Section section = body.ParentSection;
        var nextSection = (Section)section.NextSibling;

        // When a next section exists, this paragraph's content goes into the next body's first
        // paragraph and the body content moves into the next body. When the paragraph is nested
        // below the body rather than a direct child, the whole body moves and the mark loses
        // attribute 12.
        if (nextSection != null)
        {
            Body nextBody = nextSection.Body;
            Paragraph firstPara = nextBody.FirstParagraph;

            if (para.HasChildNodes)
                firstPara.MoveChildren(para.FirstChild, null, null);

            if (para.ParentNode != body)
            {
                nextBody.MoveChildren(body.FirstChild, null, null);
                para.GetParaMarkRunPr().RemoveAttr(12);
            }
            else
            {
                nextBody.MoveChildren(body.FirstChild, para, null);
            }

            // Headers and footers are carried over only if the next section has none. The loop
            // always takes index 0 because InsertBefore detaches each one from this section, which
            // lowers Count.
            if (nextSection.HeadersFooters.Count == 0)
            {
                while (section.HeadersFooters.Count > 0)
                {
                    HeaderFooter headerFooter = section.HeadersFooters[0];
                    nextSection.InsertBefore(headerFooter, nextSection.Body);
                }
            }

            section.Remove();
            return;
        }

        // The last section has nothing to merge into, so the mark is joined with the next
        // paragraph instead. If that fails, only its revision marks are cleared.
        if (!JoinWithNextParagraph(para, callback, null))
            ClearRevisionMarks(para);
    }

    private static bool JoinWithNextParagraph(Paragraph para, RevisionCallback callback, IList<Node> deferred)
    {
        // If the next node is neither a paragraph nor a table, nextPara is null: no markup is
        // moved, and MergeIntoParagraph keeps para (marks cleared) if it has content, or removes
        // it if it is empty.
        Node next = para.NextNode();
        Paragraph nextPara = next as Paragraph;

        if (nextPara != null)
        {
            if (HaveDifferentSdtParents(para, nextPara))
            {
                // Each container is either the paragraph itself, when it sits directly under the
                // common ancestor, or the SDT child of that ancestor that encloses it. It is null
                // if the path climbs through anything but SDTs.
                var common = (CompositeNode)Node.GetCommonAncestor(para, nextPara);
                CompositeNode container = para.ParentNode == common ? para : GetSdtChildOf(para, common);
                CompositeNode nextContainer = nextPara.ParentNode == common ? nextPara : GetSdtChildOf(nextPara, common);

                if (CanJoinAcrossSdts(container, nextContainer, para, nextPara, callback))
                    return JoinAcrossSdts(para, nextPara, container, nextContainer, callback);
            }
        }
        else if (next is Table)
        {
            // With a deferred list, a paragraph before a table is postponed and reported as done.
            // Without one, it merges with the first paragraph after the table.
            if (deferred != null)
            {
                deferred.Add(para);
                return true;
            }

            nextPara = NodeUtil.GetFollowingParagraph(para);
        }

        MoveMarkupNodes(para, nextPara);
        MergeIntoParagraph(para, nextPara);
        return true;
    }

    private static bool HaveDifferentSdtParents(Node first, Node second)
    {
        CompositeNode firstParent = first.ParentNode;
        CompositeNode secondParent = second.ParentNode;

        // True only when the parents differ and at least one is an SDT; paragraphs in two
        // different non-SDT parents return false.
        if (firstParent == secondParent)
            return false;

        return firstParent.NodeType == NodeType.StructuredDocumentTag
               || secondParent.NodeType == NodeType.StructuredDocumentTag;
    }

    private static bool CanJoinAcrossSdts(CompositeNode container, CompositeNode nextContainer, Paragraph para, Paragraph nextPara, RevisionCallback callback)
    {
        if (container == null || nextContainer == null)
            return false;

        if (container == para && para.NextNode() == null)
            return false;

        // Neither side may still have paragraphs in its SDT parts that the callback keeps.
        return !HasKeptSdtContent(para, container, callback) && !HasKeptSdtContent(nextPara, nextContainer, callback);
    }

    private static void MoveMarkupNodes(Node para, CompositeNode target)
    {
        if (target == null)
            return;

        // Only the unbroken run of non-content siblings right after para is moved. Skipped nodes
        // stay in place but do not end the scan. Each moved node becomes the reference for the
        // next, so their order is kept.
        Node node = para.NextSibling;
        Node insertAfter = null;
        while (node != null && NodeUtil.IsNonContentNode(node))
        {
            Node current = node;
            node = node.NextSibling;

            if (!NodeUtil.IsSkippedNode(current))
            {
                target.InsertAfter(current, insertAfter);
                insertAfter = current;
            }
        }
    }

    private static void MergeIntoParagraph(Paragraph para, Paragraph target)
    {
        // If content remains in para, for example because there is no target, para stays with its
        // revision marks cleared. An empty para is removed.
        if (para.HasChildNodes && target != null)
            target.MoveChildren(para.FirstChild, null, null);

        if (para.HasChildNodes)
        {
            ClearRevisionMarks(para);
            return;
        }

        if (para.ParentNode != null)
            para.Remove();
    }

    private static bool HasKeptSdtContent(Paragraph para, CompositeNode container, RevisionCallback callback)
    {
        if (container.NodeType != NodeType.StructuredDocumentTag)
            return false;

        // Climbs SDT ancestors from para up to container and returns true if any part of any of
        // them still has a paragraph the callback does not remove. Meeting a non-SDT ancestor ends
        // the search with false.
        Node node = para;
        do
        {
            node = node.ParentNode;
            if (node == null || node.NodeType != NodeType.StructuredDocumentTag)
                return false;

            foreach (StructuredDocumentTag part in callback.GetSdtParts((StructuredDocumentTag)node))
            {
                foreach (Node child in part.GetChildNodes(NodeType.Paragraph, true))
                {
                    if (!callback.IsNodeRemoved(child))
                        return true;
                }
            }
        } while (node != container);

        return false;
    }

    private static CompositeNode GetSdtChildOf(Node node, CompositeNode ancestor)
    {
        if (ancestor == null)
            return null;

        // Returns the ancestor's direct child on the path up from node, and only if every step is
        // an SDT.
        do
        {
            node = node.ParentNode;
            if (node == null || node.NodeType != NodeType.StructuredDocumentTag)
                return null;
        } while (node.ParentNode != ancestor);

        return (CompositeNode)node;
    }

    internal static void RemoveRevisionMarks(RunPr runPr)
    {
        // These four keys are the union of the pairs stripped separately by the accept path (14,
        // 15) and the reject path (12, 13).
        runPr.RemoveAttr(12);
        runPr.RemoveAttr(14);
        runPr.RemoveAttr(13);
        runPr.RemoveAttr(15);
    }

    internal static void RemoveAllRevisionMarks(RunPr runPr)
    {
        RemoveRevisionMarks(runPr);
        runPr.RemoveAttr(10010);
    }

    private static void ClearRevisionMarks(Paragraph para)
    {
        RemoveRevisionMarks(para.GetParaMarkRunPr());
    }

    private static void CopyParagraphProperties(Paragraph target, Paragraph source)
    {
        // Clones so that target shares no property objects with source; the revision marks are
        // then cleared on target's copy only.
        target.SetParaMarkRunPr(CloneUtil.Clone<RunPr>(source.GetParaMarkRunPr()));
        target.SetParaPr(CloneUtil.Clone<ParaPr>(source.GetParaPr()));
        ClearRevisionMarks(target);
    }

    private static bool JoinAcrossSdts(Paragraph para, Paragraph nextPara, CompositeNode container, CompositeNode nextContainer, RevisionCallback callback)
    {
        // Every early exit keeps the paragraphs apart, clears para's marks and reports success.
        // False is returned only when nextContainer still holds a removed paragraph while para's
        // mark is unchanged; RemoveParagraphMarks can then retry para after a later success.
        if (container != para && !IsOnlyContent(para, container))
        {
            ClearRevisionMarks(para);
            return true;
        }

        bool isMarkUnchanged = !para.GetParaMarkRunPr().IsInserted() && !para.GetParaMarkRunPr().IsDeleted();

        if (isMarkUnchanged && nextContainer != nextPara)
        {
            // The search starts at para's last child, or at para if it is empty. The direction
            // flag is the inverse of IsAccepting. If the found move root contains nextPara or lies
            // inside it, para only takes nextPara's properties.
            MoveRevisionInfo revInfo = MoveRevisionFinder.Find(para.HasChildNodes ? para.LastChild : para, !callback.IsAccepting());
            if (revInfo != null && revInfo.GetNodeRoot() != null)
            {
                if (revInfo.GetNodeRoot().Contains(nextPara) || revInfo.GetNodeRoot().IsInside(nextPara))
                {
                    CopyParagraphProperties(para, nextPara);
                    return true;
                }
            }
        }

        if (nextContainer != nextPara && !IsOnlyContent(nextPara, nextContainer))
        {
            if (isMarkUnchanged)
            {
                foreach (Node child in nextContainer.GetChildNodes(NodeType.Paragraph, true))
                {
                    if (callback.IsNodeRemoved(child))
                        return false;
                }
            }

            ClearRevisionMarks(para);
            return true;
        }

        // Any content node between the two containers blocks the merge. SDTs count only if they
        // have content, and non-content nodes never do.
        for (Node node = container.NextSibling; node != nextContainer; node = node.NextSibling)
        {
            if (!NodeUtil.IsNonContentNode(node)
                && (node.NodeType != NodeType.StructuredDocumentTag || ((CompositeNode)node).GetFirstContentChild() != null))
            {
                ClearRevisionMarks(para);
                return true;
            }
        }

        if (container != para)
            MoveParagraphOutOfSdt(para, (StructuredDocumentTag)container, callback);

        if (nextContainer != nextPara)
            MoveParagraphOutOfSdt(nextPara, (StructuredDocumentTag)nextContainer, callback);

        // previous is captured before each move because moving changes PreviousSibling. SDTs found
        // between the paragraphs are detached and made inline before going into nextPara.
        Node between = nextPara.PreviousSibling;
        while (between != para)
        {
            Node previous = between.PreviousSibling;

            if (between.NodeType == NodeType.StructuredDocumentTag)
            {
                between.Remove();
                ((StructuredDocumentTag)between).SetLevel(MarkupLevel.Inline);
            }

            nextPara.InsertAfter(between, null);
            between = previous;
        }

        // nextPara survives the merge and keeps its own properties; para's content moves into it
        // and para is deleted.
        nextPara.MoveChildren(para.FirstChild, null, null);
        para.Remove();
        return true;
    }

    private static void MoveParagraphOutOfSdt(Paragraph para, StructuredDocumentTag sdt, RevisionCallback callback)
    {
        // Swaps the nesting: para moves to where sdt stood, sdt is removed and made inline, para's
        // children go into its former SDT parent before the sibling captured earlier, and sdt is
        // appended to para.
        var parent = (StructuredDocumentTag)para.ParentNode;
        Node next = para.NextSibling;

        sdt.InsertNodeBeforeSelf(para);
        sdt.Remove();
        sdt.SetLevel(MarkupLevel.Inline);
        parent.MoveChildrenBefore(para.FirstChild, null, next);
        para.AppendChild(sdt);

        // The former parent is recorded so that ResetAcceptedAndRejectedTags restores its
        // placeholder during cleanup.
        callback.GetStructuredDocumentTags().Add(parent);
    }

    private static bool IsOnlyContent(CompositeNode node, CompositeNode container)
    {
        // True when node is both the first and the last content child, so the container holds
        // nothing else.
        return container.GetFirstContentChild() == node && container.GetLastContentChild() == node;
    }

    #endregion

    #region Structured Document Tags

    private static void RestoreSplitSdts(RevisionCallback callback)
    {
        // Only split SDTs left without content are rebuilt. target advances to each part even when
        // that part is not appended, and the placeholder is restored on the last part.
        foreach (StructuredDocumentTag sdt in callback.GetSplitSdts())
        {
            if (sdt.GetFirstContentChild() != null)
                continue;

            StructuredDocumentTag target = GetInnermostSdt(sdt);
            foreach (StructuredDocumentTag part in callback.GetSdtParts(sdt))
            {
                if (CanAppendSdtPart(part, sdt, callback))
                    target.AppendChild(part);

                target = part;
            }

            target.RestorePlaceholder();
        }
    }

    private static StructuredDocumentTag GetInnermostSdt(StructuredDocumentTag sdt)
    {
        // Uses the deep GetChild result at index -1, or the SDT itself when it holds no nested
        // SDT.
        var innermost = (StructuredDocumentTag)sdt.GetChild(NodeType.StructuredDocumentTag, -1, true);
        return innermost ?? sdt;
    }

    private static bool CanAppendSdtPart(StructuredDocumentTag part, StructuredDocumentTag sdt, RevisionCallback callback)
    {
        // Walks backward in document order from the part until reaching sdt or its content. Any
        // text node there that the callback keeps blocks the append.
        for (Node node = part.PreviousPreOrder(sdt.Document);
             node != null && !NodeUtil.IsSameOrInside(node, sdt);
             node = node.PreviousPreOrder(sdt.Document))
        {
            if (node is ITextNode && !callback.IsNodeRemoved(node))
                return false;
        }

        // Non-inline parts are always appended. Inline parts need sdt to be a split SDT, and a
        // paired move additionally requires that the next kept paragraph is absent or not a kept
        // node.
        if (part.Level != MarkupLevel.Inline)
            return true;

        if (!callback.IsSplitSdt(sdt))
            return false;

        MoveRevisionInfo revInfo = MoveRevisionFinder.Find(part, !callback.IsAccepting());
        if (!revInfo.HasParent())
            return true;

        RevisionAction action = callback.IsAccepting() ? RevisionAction.Accept : RevisionAction.Reject;
        if (MoveRevisionFinder.FindPaired(part.Document, revInfo.GetStart().GetId(), action) == null)
            return true;

        Node next = part.NextNode();
        while (next != null && (next.NodeType != NodeType.Paragraph || callback.IsNodeRemoved(next)))
            next = next.NextNode();

        return next == null || !callback.IsKeptNode(next, true);
    }

    private static void ResetAcceptedAndRejectedTags(IList<StructuredDocumentTag> tags)
    {
        // The placeholder is restored on the innermost SDT because that is where content would
        // appear.
        foreach (StructuredDocumentTag sdt in tags)
            GetInnermostSdt(sdt).RestorePlaceholder();
    }

    #endregion

    #region Moving Marks

    private static void CorrectMovingMarks(DocumentBase doc)
    {
        // Both kinds of move range start are corrected, move-from first and then move-to.
        CorrectMovingMarks(doc, NodeType.MoveFromRangeStart);
        CorrectMovingMarks(doc, NodeType.MoveToRangeStart);
    }

    private static void CorrectMovingMarks(DocumentBase doc, NodeType type)
    {
        // Iterates a snapshot so the enumeration is not affected if clearing changes the tree.
        foreach (Node node in doc.GetChildNodes(type, true).ToSnapshot())
        {
            var revInfo = new MoveRevisionInfo((IMoveRangeStart)node);
            if (revInfo.HasElementsToClear())
                revInfo.ClearTrackingState();
        }
    }

    #endregion

    #region Acceptance/Rejection Conditions

    /// <summary>
    /// Determines if a text revision should be accepted.
    /// </summary>
    private static bool ShouldAcceptTextRevision(IRevisionCount spec, RevisionCallback callback)
    {
        // In single-revision mode only the requested type counts. Example: a single Insertion on
        // the accept path gives false, so nothing is queued even though property changes were
        // already accepted. In batch mode any deleted or move-from content is removed.
        if (callback.IsSingleRevision())
        {
            RevisionType type = callback.GetRevisionType();
            bool acceptDelete = type == RevisionType.Deletion && spec.IsDeleted();
            bool acceptMove = type == RevisionType.Moving && spec.IsMoveFrom();

            return acceptDelete || acceptMove;
        }

        return spec.IsDeleted() || spec.IsMoveFrom();
    }

    /// <summary>
    /// Determines if a text revision should be rejected.
    /// </summary>
    private static bool ShouldRejectTextRevision(IRevisionCount spec, RevisionCallback callback)
    {
        // Mirror of the accept test: a single Deletion or FormatChange gives false, while batch
        // mode removes any inserted or move-to content.
        if (callback.IsSingleRevision())
        {
            RevisionType type = callback.GetRevisionType();
            bool rejectInsert = type == RevisionType.Insertion && spec.IsInserted();
            bool rejectMove = type == RevisionType.Moving && spec.IsMoveTo();

            return rejectInsert || rejectMove;
        }

        return spec.IsInserted() || spec.IsMoveTo();
    }

    #endregion
}
