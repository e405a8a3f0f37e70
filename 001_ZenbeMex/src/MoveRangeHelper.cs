/*
 * Applies tracked-change markers to moved, inserted and removed nodes. Nodes implementing
 * IHeaderFooterPair receive start and end markers stamped with the document's RevisionInfo author
 * and time. Nodes implementing IHeaderFooterLinks get move-from and move-to revisions. When move
 * tracking is on, InsertNodeBefore tries CreateNodeWrappers, which scans the tree around the
 * source and the target for existing move markers. It then either extends a matching pair of move
 * ranges or inserts fresh ones through InsertMoveMarkers. TryRemoveNodes collects and removes
 * nodes that were start-marked by the current author.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using System;

internal static partial class MoveRangeHelper
{
    /// <summary>
    /// Returns false and removes nothing when the node itself lands in the collected set, when it
    /// sits inside a comment, or when it is a cell. Removal only happens when the collected nodes
    /// are all descendants.
    /// </summary>
    internal static bool TryRemoveNodes(Node rev)
    {
        // Do not remove stuff within comments.
        if (rev.GetAncestor(NodeType.Comment) != null)
            return false;

        if (rev.NodeType == NodeType.Cell)
            return false;

        // CollectRevisions may also stamp end markers on pair nodes by other authors as a side
        // effect, even when this method then returns false.
        UniqueSet<Node> revs = new UniqueSet<Node>();
        CollectRevisions(rev, revs);
        if (revs.Contains(rev))
            return false;

        using (new DocumentScope(rev.Document))
        {
            foreach (Node deletedRev in revs)
                deletedRev.Remove();
        }

        return true;
    }

    internal static void AddRangeStartMarker(IHeaderFooterPair node, ListFormat2 revisionInfo)
    {
        BorderDescriptor marker = new BorderDescriptor(BorderType2.Start, revisionInfo.Author, revisionInfo.DateTime);
        node.StartMarker = marker;
    }

    internal static void AddRangeEndMarker(IHeaderFooterPair node, ListFormat2 revisionInfo)
    {
        BorderDescriptor marker = new BorderDescriptor(BorderType2.End, revisionInfo.Author, revisionInfo.DateTime);
        node.EndMarker = marker;
    }

    /// <summary>
    /// With no parent or a parent from another document, the node's subtree is only start-marked
    /// and nothing is inserted.
    /// </summary>
    internal static void InsertNodeBefore(Node node, CompositeNode parentNode, Node nextNode)
    {
        if (parentNode == null || parentNode.Document != node.Document)
        {
            MarkStartRecursively(node);
            return;
        }

        // When move tracking succeeds in wrapping the move, no plain insertion or marking happens
        // here.
        if (node.Document.TrackMoves && CreateNodeWrappers(node, parentNode, nextNode))
            return;

        // Pair and composite nodes are inserted as a deep clone whose subtree is end-marked. The
        // original node stays in place and is start-marked below. Leaf nodes that are not pairs
        // get no clone.
        if (node is IHeaderFooterPair || node.IsComposite)
        {
            Node copy = node.Clone(true);
            using (new DocumentScope(node.Document))
                parentNode.InsertBefore(copy, nextNode);

            MarkEndRecursively(copy);
        }

        MarkStartRecursively(node);
    }

    /// <summary>
    /// The from-markers wrap copyRange and the to-markers wrap originalRange. Each pair shares its
    /// own id from GetNextMoveId, and both pairs share one identifier built from two GUID hash
    /// codes. The last MarkNodeWrapper argument is false for start markers and true for end
    /// markers.
    /// </summary>
    internal static void InsertMoveMarkers(NodeRange originalRange, NodeRange copyRange, string author, DateTime dateTime)
    {
        Document document = (Document) originalRange.GetDocument();
        string uniqueIdentifier = StringTable2.Lookup(-2076672047) +
                                  GuidFactory.NewGuid().GetHashCode().ToString(StringTable2.Lookup(-2076896419)) +
                                  GuidFactory.NewGuid().GetHashCode().ToString(StringTable2.Lookup(-2076896419));

        int fromId = document.GetNextMoveId();
        MarkNodeWrapper(new MoveFromStartMarker(document, fromId, author, uniqueIdentifier, dateTime, BoundaryKind.Move),
            copyRange.StartPoint().GetNode(), false);
        MarkNodeWrapper(new MoveFromEndMarker(document, fromId, BoundaryKind.Move),
            copyRange.EndPoint().GetNode(), true);

        int toId = document.GetNextMoveId();
        MarkNodeWrapper(new MoveToRangeStartNode(document, toId, author, uniqueIdentifier, dateTime, BoundaryKind.Move),
            originalRange.StartPoint().GetNode(), false);
        MarkNodeWrapper(new MoveToRangeEndNode(document, toId, BoundaryKind.Move),
            originalRange.EndPoint().GetNode(), true);
    }

    /// <summary>
    /// Children are marked before their parent. ResetMarkers clears any earlier markers first, so a
    /// node ends up with only a start marker.
    /// </summary>
    private static void MarkStartRecursively(Node node)
    {
        if (node.IsComposite)
        {
            foreach (Node child in ((CompositeNode) node).GetChildNodes(NodeType.Any, false))
                MarkStartRecursively(child);
        }

        IHeaderFooterPair pair = node as IHeaderFooterPair;
        if (pair == null)
            return;

        pair.ResetMarkers();
        AddRangeStartMarker(pair, ((Document) node.Document).RevisionInfo);
    }

    /// <summary>
    /// Unlike MarkStartRecursively, existing markers are kept, so a node that already has a start
    /// marker gains an end marker beside it.
    /// </summary>
    private static void MarkEndRecursively(Node node)
    {
        if (node.IsComposite)
        {
            foreach (Node child in ((CompositeNode) node).GetChildNodes(NodeType.Any, false))
                MarkEndRecursively(child);
        }

        IHeaderFooterPair pair = node as IHeaderFooterPair;
        if (pair != null)
            AddRangeEndMarker(pair, ((Document) node.Document).RevisionInfo);
    }

    /// <summary>
    /// Descent stops at ShapeBase and comment nodes. Children of an InlineStory get start markers
    /// for MoveFrom and end markers for any other kind, instead of move revisions. The cast assumes
    /// every pair reached here also implements IHeaderFooterLinks.
    /// </summary>
    private static void RecursiveMark(Node node, ChangeKind kind)
    {
        if (node.IsComposite && !(node is ShapeBase) && node.NodeType != NodeType.Comment)
        {
            CompositeNode composite = (CompositeNode) node;
            foreach (Node child in composite.GetChildNodes(NodeType.Any, false))
            {
                if (composite is InlineStory)
                {
                    if (kind == ChangeKind.MoveFrom)
                        MarkStartRecursively(child);
                    else
                        MarkEndRecursively(child);
                }
                else
                    RecursiveMark(child, kind);
            }
        }

        IHeaderFooterPair pair = node as IHeaderFooterPair;
        if (pair != null)
            SetMoveRevision((IHeaderFooterLinks) pair, ((Document) node.Document).RevisionInfo, kind);
    }

    /// <summary>
    /// Looks for markers or pair nodes just before and just after the moved node and the insertion
    /// point. If the surrounding move-to and move-from markers match, the existing ranges are
    /// extended. If neither side has any marker or move revision, new markers are inserted. Returns
    /// false, so the caller falls back to plain insertion, whenever markers exist but don't match,
    /// or when a fresh range is needed for a leaf that isn't IHeaderFooterLinks.
    /// </summary>
    private static bool CreateNodeWrappers(Node node, CompositeNode parentNode, Node nextNode)
    {
        Node nodeBefore = ExtractStartNode(node, false);
        Node nodeAfter = ExtractEndNode(node, false);
        Node insertionPoint = nextNode ?? parentNode;
        Node targetBefore = nextNode == null && parentNode.LastChild != null
            ? ExtractStartNode(parentNode.LastChild, true)
            : ExtractStartNode(insertionPoint, false);
        Node targetAfter = ExtractEndNode(insertionPoint, true);

        MoveMarkerBase moveToStart = nodeBefore as MoveToRangeStartNode ?? nodeAfter as MoveToRangeStartNode;
        MoveMarkerBase moveFromStart = targetBefore as MoveFromStartMarker ?? targetAfter as MoveFromStartMarker;
        MoveToRangeEndNode moveToEnd = nodeBefore as MoveToRangeEndNode ?? nodeAfter as MoveToRangeEndNode;
        MoveFromEndMarker moveFromEnd = targetBefore as MoveFromEndMarker ?? targetAfter as MoveFromEndMarker;

        bool insertMarkers = false;
        bool markToStart = false;
        bool markToEnd = false;
        bool markFromStart = false;
        bool markFromEnd = false;

        // A marker needs moving only when it was found on the far side: a move-to start that lies
        // after the node, or a move-from start that lies after the target.
        if (AreMatchingWrappers(moveToStart, moveFromStart))
        {
            markToStart = moveToStart == nodeAfter;
            markFromStart = moveFromStart == targetAfter;
        }
        else if (AreMatchingWrappers(moveToEnd, moveFromEnd))
        {
            markToEnd = moveToEnd == nodeBefore;
            markFromEnd = moveFromEnd == targetBefore;
        }
        else if (!HasMoveMarker(nodeBefore, nodeAfter) && !HasMoveMarker(targetBefore, targetAfter))
        {
            if (!node.IsComposite && !(node is IHeaderFooterLinks))
                return false;

            insertMarkers = true;
        }
        else
            return false;

        // Positionable and named nodes are not cloned; only the original receives MoveFrom marks.
        bool keepInPlace = node is IPositionable || node is INamed2;
        Document document = (Document) node.Document;
        using (new DocumentScope(document))
        {
            Node copy = null;
            if (!keepInPlace)
            {
                copy = node.Clone(true);
                parentNode.InsertBefore(copy, nextNode);
                RecursiveMark(copy, ChangeKind.MoveTo);
            }

            RecursiveMark(node, ChangeKind.MoveFrom);

            if (markToStart)
                MarkNodeWrapper(moveToStart, node, false);

            if (markToEnd)
                MarkNodeWrapper(moveToEnd, node, true);

            if (markFromStart)
                MarkNodeWrapper(moveFromStart, copy, false);

            if (markFromEnd)
                MarkNodeWrapper(moveFromEnd, copy, true);

            if (insertMarkers)
                InsertMoveMarkers(new NodeRange(node, node), new NodeRange(copy, copy),
                    document.RevisionInfo.Author, document.RevisionInfo.DateTime);
        }

        return true;
    }

    /// <summary>
    /// A start marker before or an end marker after means the position is already inside a move
    /// range. A pair node carrying either move revision counts the same way.
    /// </summary>
    private static bool HasMoveMarker(Node nodeBefore, Node nodeAfter)
    {
        return nodeBefore is MoveToRangeStartNode || nodeBefore is MoveFromStartMarker ||
               nodeAfter is MoveToRangeEndNode || nodeAfter is MoveFromEndMarker ||
               HasMoveRevision(nodeBefore) || HasMoveRevision(nodeAfter);
    }

    /// <summary>
    /// End markers are resolved to their matching boundary through NodeFinder before the
    /// comparison. A match needs equal ids plus the document's current RevisionInfo author and
    /// DateTime, so only ranges stamped with that revision info are extended.
    /// </summary>
    private static bool AreMatchingWrappers(Node targetNode, Node wrapperNode)
    {
        if (targetNode == null || wrapperNode == null)
            return false;

        MoveMarkerBase targetMarker = targetNode.NodeType == NodeType.MoveToRangeEnd
            ? NodeFinder.FindBookmarkBoundary(targetNode, true)
            : (MoveToRangeStartNode) targetNode;
        MoveMarkerBase wrapperMarker = wrapperNode.NodeType == NodeType.MoveFromRangeEnd
            ? NodeFinder.FindBookmarkBoundary(wrapperNode, false)
            : (MoveFromStartMarker) wrapperNode;

        Document document = (Document) targetNode.Document;
        return targetMarker.Id == wrapperMarker.Id &&
               targetMarker.Author == document.RevisionInfo.Author &&
               targetMarker.DateTime == document.RevisionInfo.DateTime;
    }

    /// <summary>
    /// Walks backwards through the tree and returns the nearest move-range marker or pair node, or
    /// null at the start of the tree. With isAfter true the node itself is tested first. Otherwise
    /// the walk starts just before the node's deepest first descendant.
    /// </summary>
    private static Node ExtractStartNode(Node node, bool isAfter)
    {
        for (Node currentNode = isAfter ? node : ExtractPreviousSibling(ExtractUntilEnd(node)); currentNode != null;
             currentNode = ExtractPreviousSibling(currentNode))
        {
            if (currentNode.NodeType == NodeType.MoveFromRangeStart ||
                currentNode.NodeType == NodeType.MoveFromRangeEnd ||
                currentNode.NodeType == NodeType.MoveToRangeStart ||
                currentNode.NodeType == NodeType.MoveToRangeEnd ||
                currentNode is IHeaderFooterPair)
                return currentNode;
        }

        return null;
    }

    /// <summary>
    /// A leaf or empty composite climbs until some ancestor has a previous sibling and returns that
    /// sibling; a non-empty composite steps into its last child.
    /// </summary>
    private static Node ExtractPreviousSibling(Node node)
    {
        if (!node.IsComposite || !((CompositeNode) node).HasChildNodes)
        {
            while (node.PreviousSibling == null && node.ParentNode != null)
                node = node.ParentNode;

            return node.PreviousSibling;
        }

        return ((CompositeNode) node).LastChild;
    }

    /// <summary>
    /// The forward counterpart of ExtractStartNode. With isAfter true the deepest first descendant
    /// of the node is tested first; otherwise the walk starts at the next sibling's deepest first
    /// descendant.
    /// </summary>
    private static Node ExtractEndNode(Node node, bool isAfter)
    {
        for (Node currentNode = isAfter ? ExtractUntilEnd(node) : ExtractNextSibling(node); currentNode != null;
            currentNode = ExtractNextSibling(currentNode))
        {
            if (currentNode.NodeType == NodeType.MoveFromRangeStart ||
                currentNode.NodeType == NodeType.MoveFromRangeEnd ||
                currentNode.NodeType == NodeType.MoveToRangeStart ||
                currentNode.NodeType == NodeType.MoveToRangeEnd ||
                currentNode is IHeaderFooterPair)
                return currentNode;
        }

        return null;
    }

    /// <summary>
    /// With no next sibling the parent is returned, so a parent is visited after its children. The
    /// walk ends at the root, whose ParentNode is null.
    /// </summary>
    private static Node ExtractNextSibling(Node node)
    {
        Node nextNode = node.NextSibling;
        return nextNode != null ? ExtractUntilEnd(nextNode) : node.ParentNode;
    }

    private static Node ExtractUntilEnd(Node node)
    {
        while (node.IsComposite && ((CompositeNode) node).HasChildNodes)
            node = ((CompositeNode) node).FirstChild;

        return node;
    }

    private static bool HasMoveRevision(Node node)
    {
        IHeaderFooterLinks links = node as IHeaderFooterLinks;
        if (links == null)
            return false;

        return links.MoveFromRevision != null || links.MoveToRevision != null;
    }

    /// <summary>
    /// Any kind other than MoveFrom is stored as the move-to revision.
    /// </summary>
    private static void SetMoveRevision(IHeaderFooterLinks links, ListFormat2 revisionInfo, ChangeKind kind)
    {
        CopyableNode revision = new CopyableNode(kind, revisionInfo.Author, revisionInfo.DateTime);
        if (kind == ChangeKind.MoveFrom)
        {
            links.MoveFromRevision = revision;
            return;
        }

        links.MoveToRevision = revision;
    }

    /// <summary>
    /// Parents are added before their children are visited. A child pair that is not start-marked
    /// by the current author gets an end marker and removes every ancestor from the set. As a
    /// result, a container is only removed when nothing inside it must stay. The shape check
    /// requires the node to have a parent.
    /// </summary>
    private static void CollectRevisions(Node node, UniqueSet<Node> revisions)
    {
        if (node.GetAncestor(NodeType.Comment) != null)
            return;

        if (node.ParentNode.NodeType == NodeType.Shape)
            return;

        IHeaderFooterPair pair = node as IHeaderFooterPair;
        if (pair != null)
        {
            ListFormat2 revisionInfo = ((Document) node.Document).RevisionInfo;
            if (IsStartMarkedBy(pair, revisionInfo))
            {
                revisions.Add(node);
            }
            else
            {
                AddRangeEndMarker(pair, revisionInfo);
                RemoveAncestors(node, revisions);
            }
        }

        if (node.IsComposite)
        {
            foreach (Node child in ((CompositeNode) node).GetChildNodes(NodeType.Any, false))
                CollectRevisions(child, revisions);
        }
    }

    private static void RemoveAncestors(Node node, UniqueSet<Node> revisions)
    {
        while (node.ParentNode != null)
        {
            node = node.ParentNode;
            revisions.Remove(node);
        }
    }

    /// <summary>
    /// Only the author is compared; the marker's DateTime is ignored.
    /// </summary>
    private static bool IsStartMarkedBy(IHeaderFooterPair pair, ListFormat2 revisionInfo)
    {
        BorderDescriptor marker = pair.StartMarker;
        if (marker == null)
            return false;

        return revisionInfo.Author == marker.Author;
    }
}
