/*
 * Removes bookmarks that cover content the NodeClassifier has marked, then hands the document to a
 * BookmarkRelocator. The constructor builds a name index of the document's bookmarks, keeps the
 * prepared classifier and, before any removal, runs CollectAncestors. That step adds cells, rows
 * and tables to the classifier's lists when all their children of the matching kind are already
 * listed. Removal runs in two passes: first the start/end pairs returned by BookmarkPairCollector,
 * then any remaining bookmark whose content is entirely covered.
 */
using System.Collections.Generic;
using ZenbeMex;

internal sealed class BookmarkCleaner
{
    private BookmarkCleaner(DocumentBase document, NodeClassifier classifier)
    {
        this.document = document;
        bookmarks = new BookmarkIndex((Document)document);
        this.classifier = classifier.Prepare();

        CollectAncestors();
    }

    internal static void Run(DocumentBase document, NodeClassifier classifier)
    {
        new BookmarkCleaner(document, classifier).Execute();
    }

    private void Execute()
    {
        RemoveBookmarks();

        BookmarkRelocator relocator = new BookmarkRelocator(document, classifier);
        relocator.ProcessDocument();
    }

    private void RemoveBookmarks()
    {
        RemovePairedBookmarks();
        RemoveCoveringBookmarks();
    }

    private void RemovePairedBookmarks()
    {
        BookmarkPairCollector collector = new BookmarkPairCollector(document, classifier);
        foreach (KeyValuePair<Node, Node> range in collector.GetPairs())
        {
            // Pairs with a null end are skipped, so a start without a matching end stays in the
            // document.
            if (range.Value != null)
            {
                ((BookmarkEnd)range.Value).Remove();
                ((BookmarkStart)range.Key).Remove();
            }
        }
    }

    internal static bool IsBlockNode(Node node)
    {
        return node.NodeType == NodeType.Paragraph || node is IParagraphSource;
    }

    private void RemoveCoveringBookmarks()
    {
        foreach (BookmarkStart bookmarkStart in document.GetChildNodes(NodeType.BookmarkStart, true).ToSnapshot())
        {
            if (IsRemovableName(bookmarkStart.Name))
            {
                // The index can return null for a name; IsCoveringBookmark returns false in that
                // case.
                Bookmark bookmark = bookmarks[bookmarkStart.Name];

                if (this.IsCoveringBookmark(bookmark))
                    bookmark.Remove();
            }
        }
    }

    private static bool IsRemovableName(string name)
    {
        return name != StringTable2.Lookup(-2076783734);
    }

    /// <summary>
    /// A bookmark covers content when every paragraph or paragraph source in its range is marked.
    /// If the range holds no block node at all, for example a bookmark inside one paragraph's text,
    /// it counts as covering only when both neighbouring blocks are marked or it sits in a marked
    /// cell.
    /// </summary>
    private bool IsCoveringBookmark(Bookmark bookmark)
    {
        if (bookmark == null)
            return false;

        NodeRange range = bookmark.GetRange();
        bool hasBlocks = false;
        foreach (Node node in range)
        {
            if (IsBlockNode(node))
            {
                if (!IsCovered(node))
                    return false;

                hasBlocks = true;
            }
        }

        if (!hasBlocks)
            return IsSurroundedByCovered(bookmark) || IsInCoveredCell(bookmark.BookmarkStart);

        return true;
    }

    /// <summary>
    /// Only the nearest block sibling before the start and the nearest one after the end are
    /// checked. If either side has no block sibling, the result is false.
    /// </summary>
    private bool IsSurroundedByCovered(Bookmark bookmark)
    {
        bool parentsMatch = false;

        for (Node node = bookmark.BookmarkStart.PreviousSibling; node != null; node = node.PreviousSibling)
        {
            if (IsBlockNode(node))
            {
                parentsMatch = IsCovered(node);
                break;
            }
        }

        if (!parentsMatch)
            return false;

        parentsMatch = false;
        for (Node node = bookmark.BookmarkEnd.NextSibling; node != null; node = node.NextSibling)
        {
            if (IsBlockNode(node))
            {
                parentsMatch = IsCovered(node);
                break;
            }
        }

        return parentsMatch;
    }

    private bool IsInCoveredCell(Node node)
    {
        CompositeNode ancestor = (CompositeNode)node.GetAncestor(NodeType.Cell);
        return ancestor != null && IsCovered(ancestor);
    }

    private bool IsCovered(Node node)
    {
        return classifier.IsMarked(node);
    }

    private void CollectAncestors()
    {
        // The order matters: rows are judged on the cell list after covered cells were added, and
        // tables on the row list after that. So a table is added only when its rows and their
        // cells are all covered.
        CollectCoveredAncestors(classifier.GetParagraphs(), classifier.GetCells(), NodeType.Cell);

        CollectCoveredAncestors(classifier.GetCells(), classifier.GetRows(), NodeType.Row);

        CollectCoveredAncestors(classifier.GetRows(), classifier.GetTables(), NodeType.Table);
    }

    /// <summary>
    /// A parent is added only if it has type ancestorType and every sibling of the child's node
    /// type is in children. For example, a cell holding paragraphs P1 and P2, where only P1 is
    /// listed, is not added.
    /// </summary>
    private static void CollectCoveredAncestors(IList<Node> children, IList<Node> ancestors, NodeType ancestorType)
    {
        CompositeNode ancestor;

        Node lastAddedAncestor = null;

        foreach (Node child in children)
        {
            ancestor = child.GetParent();
            if (ancestor != lastAddedAncestor && ancestor.NodeType == ancestorType && !ancestors.Contains(ancestor))
            {
                // The parent is remembered even when it fails the check, so the consecutive
                // children that share it are skipped.
                lastAddedAncestor = ancestor;
                bool ok = true;
                for (Node node = ancestor.GetFirstChild(); node != null; node = node.GetNextSibling())
                {
                    if (node.NodeType == child.NodeType && !children.Contains(node))
                    {
                        ok = false;
                        break;
                    }
                }

                if (ok)
                    ancestors.Add(ancestor);
            }
        }
    }

    private readonly DocumentBase document;
    private readonly NodeClassifier classifier;
    private readonly BookmarkIndex bookmarks;
}
