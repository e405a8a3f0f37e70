/// <summary>
/// Records edits to a node tree as tracked revisions: it deletes nodes and moves a node to a new
/// parent. MoveNode is the entry point for moves. When the target is in the same document and the
/// document's vakp… check passes, TryTrackMove looks for move range markers near the source and the
/// target. It then widens an existing range, adds a new range pair, or declines. If it declines, or
/// the check fails, a deep clone is inserted at the target and given delete revisions, and the
/// original node gets insert revisions. The marker searches share PreviousNode, NextNode and
/// FirstLeaf, which walk the tree in post-order.
/// </summary>
internal static class MoveRevisionHelper
{
    /// <summary>
    /// Returns false and changes nothing when the node is inside a comment, is a cell, or when the
    /// collected set's OgiFv check on the node itself passes. Otherwise every collected node is
    /// removed inside one tCx scope on the document.
    /// </summary>
    internal static bool DeleteNode(ZenbeMex.Node node)
    {
        ZenbeMex.Node comment = node.GetAncestor(ZenbeMex.NodeType.Comment);
        if (comment != null)
        {
            return false;
        }
        if (node.NodeType == ZenbeMex.NodeType.Cell)
        {
            return false;
        }
        Kg<ZenbeMex.Node> toRemove = new Kg<ZenbeMex.Node>();
        CollectForDeletion(node, toRemove);
        if (toRemove.OgiFv(node))
        {
            return false;
        }
        using (tCx scope = new tCx(node.Document))
        {
            foreach (ZenbeMex.Node item in toRemove)
            {
                item.Remove();
            }
        }
        return true;
    }

    internal static void SetInsertRevision(DV node, rCF revisionInfo)
    {
        // ACF.d here, against ACF.t in SetDeleteRevision, is the only difference between the two
        // setters; both copy c() and n() from the revision info.
        sCF revision = new sCF(ACF.d, revisionInfo.c(), revisionInfo.n());
        node.DViFc(revision);
    }

    internal static void SetDeleteRevision(DV node, rCF revisionInfo)
    {
        sCF revision = new sCF(ACF.t, revisionInfo.c(), revisionInfo.n());
        node.DViFt(revision);
    }

    internal static void MoveNode(ZenbeMex.Node node, ZenbeMex.CompositeNode target, ZenbeMex.Node reference)
    {
        // A missing target, or one in another document, gets no clone: only the node's own subtree
        // is marked inserted.
        if (target == null || target.Document != node.Document)
        {
            MarkInsertedRecursive(node);
            return;
        }
        if (node.Document.vakp4t7mrajd5nwq2uqljxjc9uatfalciFh() && TryTrackMove(node, target, reference))
        {
            return;
        }
        // Only DV or composite nodes are cloned. Other nodes skip straight to the insert marking,
        // so nothing is placed at the target.
        if (node is DV || node.IsComposite == true)
        {
            ZenbeMex.Node clone = node.Clone(isCloneChildren: true);
            using (new tCx(node.Document))
            {
                target.InsertBefore(clone, reference);
            }
            MarkDeletedRecursive(clone);
        }
        MarkInsertedRecursive(node);
    }

    internal static void AddMoveRanges(RUF source, RUF target, string author, global::System.DateTime dateTime)
    {
        ZenbeMex.Document document = (ZenbeMex.Document)source.A();
        // Built from a fixed prefix and two hash-code strings of yu.m(). It is passed as a second
        // name next to author to both start nodes.
        string strAuthor = "anonymous_user_" + yu.m().GetHashCode().ToString(YFP.O(-745846637)) + yu.m().GetHashCode().ToString(YFP.O(-745846637));
        // Each start/end pair shares one id from document.G(). The target pair takes the first id
        // and the source pair the second, so the two ranges get separate ids.
        int targetId = document.G();
        InsertRangeNode(new pUF(document, targetId, author, strAuthor, dateTime, pCF.c), target.y().O(), isAfter: false);
        InsertRangeNode(new FUF(document, targetId, pCF.c), target.s().O(), isAfter: true);
        int sourceId = document.G();
        InsertRangeNode(new rUF(document, sourceId, author, strAuthor, dateTime, pCF.c), source.y().O(), isAfter: false);
        InsertRangeNode(new AUF(document, sourceId, pCF.c), source.s().O(), isAfter: true);
    }

    private static void MarkInsertedRecursive(ZenbeMex.Node node)
    {
        if (node.IsComposite == true)
        {
            foreach (ZenbeMex.Node childNode in ((ZenbeMex.CompositeNode)node).GetChildNodes(ZenbeMex.NodeType.Any, isDeep: false))
            {
                MarkInsertedRecursive(childNode);
            }
        }
        // The children are handled first, so a composite that is not a DV still passes insert
        // marking down to its descendants.
        if (!(node is DV revisionNode))
        {
            return;
        }
        // qViFn is called before the insert revision is set. This happens only in this path, not
        // in MarkDeletedRecursive.
        revisionNode.qViFn();
        SetInsertRevision(revisionNode, ((ZenbeMex.Document)node.Document).bK());
    }

    private static void MarkDeletedRecursive(ZenbeMex.Node node)
    {
        if (node.IsComposite == true)
        {
            foreach (ZenbeMex.Node childNode in ((ZenbeMex.CompositeNode)node).GetChildNodes(ZenbeMex.NodeType.Any, isDeep: false))
            {
                MarkDeletedRecursive(childNode);
            }
        }
        if (node is DV revisionNode)
        {
            SetDeleteRevision(revisionNode, ((ZenbeMex.Document)node.Document).bK());
        }
    }

    private static void SetMoveRevisionRecursive(ZenbeMex.Node node, aCF kind)
    {
        // Shapes and comments are treated as leaves and their contents are left unmarked. A non-DV
        // composite is recursed into but gets no mark itself.
        if (node.IsComposite == true && !(node is ZenbeMex.Drawing.ShapeBase) && node.NodeType != ZenbeMex.NodeType.Comment)
        {
            ZenbeMex.CompositeNode compositeNode = (ZenbeMex.CompositeNode)node;
            foreach (ZenbeMex.Node childNode in compositeNode.GetChildNodes(ZenbeMex.NodeType.Any, isDeep: false))
            {
                // Children of an InlineStory get plain insert or delete revisions instead of move
                // revisions. Kind t maps to insert and any other kind to delete.
                if (compositeNode is ZenbeMex.InlineStory)
                {
                    if (kind == aCF.t)
                    {
                        MarkInsertedRecursive(childNode);
                    }
                    else
                    {
                        MarkDeletedRecursive(childNode);
                    }
                }
                else
                {
                    SetMoveRevisionRecursive(childNode, kind);
                }
            }
        }
        if (node is DV revisionNode)
        {
            SetMoveRevision(revisionNode, ((ZenbeMex.Document)node.Document).bK(), kind);
        }
    }

    private static bool TryTrackMove(ZenbeMex.Node node, ZenbeMex.CompositeNode target, ZenbeMex.Node reference)
    {
        // Source markers are searched outside the node's own subtree. isStart false starts the
        // backward scan before its first leaf and the forward scan after the node.
        ZenbeMex.Node previousAtSource = FindPreviousMarker(node, isStart: false);
        ZenbeMex.Node nextAtSource = FindNextMarker(node, isStart: false);
        ZenbeMex.Node targetPoint = reference ?? target;
        // With no reference, the clone is appended after target.LastChild. The backward scan
        // therefore starts at that last child itself; the forward scan starts at the first leaf of
        // the reference or the target.
        ZenbeMex.Node previousAtTarget = (reference == null && target.LastChild != null)
            ? FindPreviousMarker(target.LastChild, isStart: true)
            : FindPreviousMarker(targetPoint, isStart: false);
        ZenbeMex.Node nextAtTarget = FindNextMarker(targetPoint, isStart: true);
        // Each side may yield a range start or a range end, depending on whether the nearest
        // marker before or after it has the matching type. Anything else becomes null.
        jUF sourceStart = previousAtSource as rUF ?? nextAtSource as rUF;
        jUF targetStart = previousAtTarget as pUF ?? nextAtTarget as pUF;
        AUF sourceEnd = previousAtSource as AUF ?? nextAtSource as AUF;
        FUF targetEnd = previousAtTarget as FUF ?? nextAtTarget as FUF;
        bool createRanges = false;
        bool extendSourceStart = false;
        bool extendSourceEnd = false;
        bool extendTargetStart = false;
        bool extendTargetEnd = false;
        // Widening an existing range of the current revision author and time takes priority. The
        // start pair is tried first, then the end pair.
        if (IsSameMoveRange(sourceStart, targetStart))
        {
            // A start is moved only when it lies after the node, so that it sits before the node
            // and covers it. A start already before the node is left where it is.
            extendSourceStart = sourceStart == nextAtSource;
            extendTargetStart = targetStart == nextAtTarget;
        }
        else if (IsSameMoveRange(sourceEnd, targetEnd))
        {
            extendSourceEnd = sourceEnd == previousAtSource;
            extendTargetEnd = targetEnd == previousAtTarget;
        }
        else if (!HasMoveMarker(previousAtSource, nextAtSource) && !HasMoveMarker(previousAtTarget, nextAtTarget))
        {
            // A non-composite node that is not a qV returns false, so MoveNode falls back to the
            // clone-and-mark path.
            if (!node.IsComposite && !(node is qV))
            {
                return false;
            }
            createRanges = true;
        }
        else
        {
            return false;
        }
        // For M9 and Gw nodes, no clone is made and clone stays null. InsertRangeNode then skips
        // target-side anchors because they are null.
        bool skipClone = node is M9 || node is Gw;
        ZenbeMex.Document document = (ZenbeMex.Document)node.Document;
        using (tCx scope = new tCx(document))
        {
            ZenbeMex.Node clone = null;
            if (!skipClone)
            {
                clone = node.Clone(isCloneChildren: true);
                target.InsertBefore(clone, reference);
                // The clone at the target gets kind d and the original at the source gets kind t.
                // SetMoveRevision stores these through different setters.
                SetMoveRevisionRecursive(clone, aCF.d);
            }
            SetMoveRevisionRecursive(node, aCF.t);
            if (extendSourceStart)
            {
                InsertRangeNode(sourceStart, node, isAfter: false);
            }
            if (extendSourceEnd)
            {
                InsertRangeNode(sourceEnd, node, isAfter: true);
            }
            if (extendTargetStart)
            {
                InsertRangeNode(targetStart, clone, isAfter: false);
            }
            if (extendTargetEnd)
            {
                InsertRangeNode(targetEnd, clone, isAfter: true);
            }
            if (createRanges)
            {
                // The new ranges span exactly one node on each side. The author and time come from
                // the document's bK() revision info.
                AddMoveRanges(new RUF(node, node), new RUF(clone, clone), document.bK().c(), document.bK().n());
            }
        }
        return true;
    }

    private static void InsertRangeNode(ZenbeMex.Node rangeNode, ZenbeMex.Node anchor, bool isAfter)
    {
        // A null anchor makes this a no-op.
        if (anchor != null)
        {
            ZenbeMex.CompositeNode compositeNode = anchor.ParentNode;
            // When the parent's r3ka… check on the range node fails and the anchor is composite,
            // the search descends into the anchor. It follows first children (before) or last
            // children (after) until that check passes or the next child is not composite. It then
            // calls r with a null anchor and the flipped flag.
            if (!compositeNode.r3ka8zscesabkstb24kjjv9sml9wq7pwiFA(rangeNode) && anchor.IsComposite)
            {
                compositeNode = (ZenbeMex.CompositeNode)anchor;
                while (!compositeNode.r3ka8zscesabkstb24kjjv9sml9wq7pwiFA(rangeNode) && ((!isAfter) ? compositeNode.FirstChild : compositeNode.LastChild) is ZenbeMex.CompositeNode)
                {
                    compositeNode = (ZenbeMex.CompositeNode)((!isAfter) ? compositeNode.FirstChild : compositeNode.LastChild);
                }
                compositeNode.r(rangeNode, null, !isAfter);
            }
            else
            {
                compositeNode.r(rangeNode, anchor, isAfter);
            }
        }
    }

    private static bool HasMoveMarker(ZenbeMex.Node previous, ZenbeMex.Node next)
    {
        // True if a start lies before, an end lies after, or either neighbour carries a move
        // revision. Two null neighbours give false.
        if (!(previous is rUF) && !(previous is pUF) && !(next is AUF) && !(next is FUF) && !HasMoveRevision(previous))
        {
            return HasMoveRevision(next);
        }
        return true;
    }

    private static bool IsSameMoveRange(ZenbeMex.Node first, ZenbeMex.Node second)
    {
        if (first == null || second == null)
        {
            return false;
        }
        // An end node of the MoveToRangeEnd or MoveFromRangeEnd type is resolved through sUF.O;
        // any other node is cast straight to the start class.
        jUF firstRange = ((first.NodeType != ZenbeMex.NodeType.MoveToRangeEnd) ? ((rUF)first) : sUF.O(first, true));
        jUF secondRange = ((second.NodeType != ZenbeMex.NodeType.MoveFromRangeEnd) ? ((pUF)second) : sUF.O(second, false));
        ZenbeMex.Document document = (ZenbeMex.Document)first.Document;
        // The ranges match only when U() is equal and the first range's V() and j() equal the
        // document revision info's c() and n().
        if (firstRange.U() == secondRange.U() && firstRange.V() == document.bK().c())
        {
            return firstRange.j() == document.bK().n();
        }
        return false;
    }

    private static ZenbeMex.Node FindPreviousMarker(ZenbeMex.Node node, bool isStart)
    {
        // isStart true includes the node itself. Otherwise the scan begins just before the node's
        // subtree, because in post-order the subtree starts at its first leaf.
        for (ZenbeMex.Node current = (isStart ? node : PreviousNode(FirstLeaf(node))); current != null; current = PreviousNode(current))
        {
            if (current.NodeType == ZenbeMex.NodeType.MoveFromRangeStart || current.NodeType == ZenbeMex.NodeType.MoveFromRangeEnd || current.NodeType == ZenbeMex.NodeType.MoveToRangeStart || current.NodeType == ZenbeMex.NodeType.MoveToRangeEnd || current is DV)
            {
                return current;
            }
        }
        return null;
    }

    private static ZenbeMex.Node PreviousNode(ZenbeMex.Node node)
    {
        // Reverse post-order: a node with children is followed by its last child. A leaf climbs to
        // the nearest ancestor with a previous sibling. The result is null at the root.
        if (node.IsComposite == true && ((ZenbeMex.CompositeNode)node).HasChildNodes)
        {
            return ((ZenbeMex.CompositeNode)node).LastChild;
        }
        while (node.PreviousSibling == null && node.ParentNode != null)
        {
            node = node.ParentNode;
        }
        return node.PreviousSibling;
    }

    private static ZenbeMex.Node FindNextMarker(ZenbeMex.Node node, bool isStart)
    {
        for (ZenbeMex.Node current = (isStart ? FirstLeaf(node) : NextNode(node)); current != null; current = NextNode(current))
        {
            if (current.NodeType == ZenbeMex.NodeType.MoveFromRangeStart || current.NodeType == ZenbeMex.NodeType.MoveFromRangeEnd || current.NodeType == ZenbeMex.NodeType.MoveToRangeStart || current.NodeType == ZenbeMex.NodeType.MoveToRangeEnd || current is DV)
            {
                return current;
            }
        }
        return null;
    }

    /// <summary>
    /// Post-order step: go to the first leaf of the next sibling, or else up to the parent. So a
    /// parent is visited after all its children.
    /// </summary>
    private static ZenbeMex.Node NextNode(ZenbeMex.Node node)
    {
        ZenbeMex.Node nextSibling = node.NextSibling;
        if (nextSibling != null)
        {
            return FirstLeaf(nextSibling);
        }
        return node.ParentNode;
    }

    private static ZenbeMex.Node FirstLeaf(ZenbeMex.Node node)
    {
        while (node.IsComposite == true && ((ZenbeMex.CompositeNode)node).HasChildNodes)
        {
            node = ((ZenbeMex.CompositeNode)node).FirstChild;
        }
        return node;
    }

    private static bool HasMoveRevision(ZenbeMex.Node node)
    {
        // Only qV nodes can carry move revisions; any other node, including null, gives false.
        if (!(node is qV revisionNode))
        {
            return false;
        }
        return revisionNode.qViFv() != null || revisionNode.qViFd() != null;
    }

    private static void SetMoveRevision(qV node, rCF revisionInfo, aCF kind)
    {
        QCF revision = new QCF(kind, revisionInfo.c(), revisionInfo.n());
        // Kind t is stored through qViFt and every other kind through qViFc.
        if (kind == aCF.t)
        {
            node.qViFt(revision);
        }
        else
        {
            node.qViFc(revision);
        }
    }

    private static void CollectForDeletion(ZenbeMex.Node node, Kg<ZenbeMex.Node> toRemove)
    {
        if (node.GetAncestor(ZenbeMex.NodeType.Comment) != null)
        {
            return;
        }
        ZenbeMex.Node parentNode = node.ParentNode;
        // Children of a shape are left alone. parentNode is dereferenced directly, so the node
        // must have a parent.
        if (parentNode.NodeType == ZenbeMex.NodeType.Shape)
        {
            return;
        }
        if (node is DV revisionNode)
        {
            rCF revisionInfo = ((ZenbeMex.Document)node.Document).bK();
            // Nodes whose stored revision was made by the current author (equal c()) are queued
            // for real removal. Other nodes get a delete revision, and all their ancestors go to
            // the set through OgiFc.
            if (IsInsertedByCurrentAuthor(revisionNode, revisionInfo))
            {
                toRemove.OgiFd(node);
            }
            else
            {
                SetDeleteRevision(revisionNode, revisionInfo);
                AddAncestors(node, toRemove);
            }
        }
        // Recursion runs even after a node is queued, so its descendants are still visited and
        // marked.
        if (!node.IsComposite)
        {
            return;
        }
        ZenbeMex.NodeCollection childNodes = ((ZenbeMex.CompositeNode)node).GetChildNodes(ZenbeMex.NodeType.Any, isDeep: false);
        foreach (ZenbeMex.Node item in childNodes)
        {
            CollectForDeletion(item, toRemove);
        }
    }

    private static void AddAncestors(ZenbeMex.Node node, Kg<ZenbeMex.Node> toRemove)
    {
        while (node.ParentNode != null)
        {
            node = node.ParentNode;
            toRemove.OgiFc(node);
        }
    }

    private static bool IsInsertedByCurrentAuthor(DV node, rCF revisionInfo)
    {
        // A node with no revision from DViFd is never treated as removable. The comparison uses
        // only c(), not the time.
        sCF revision = node.DViFd();
        if (revision == null)
        {
            return false;
        }
        return revisionInfo.c() == ((yCF)revision).c();
    }
}
