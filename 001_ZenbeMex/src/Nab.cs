using System;
using System.Collections.Generic;
using ZenbeMex;

/// <summary>
/// Removes bookmarks whose content lies wholly in removed nodes. It then hands the same removed set
/// to Oab, after all bookmark removal is done.
/// </summary>
internal sealed class Nab
{
    private readonly DocumentBase document;

    private readonly abb removedNodes;

    private readonly BY bookmarks;

    private Nab(DocumentBase document, abb removedNodes)
    {
        this.document = document;
        this.bookmarks = new BY((Document)document);
        this.removedNodes = removedNodes.o();
        // Cells, rows and tables emptied by the removal are added first, so the checks below find
        // them removed.
        this.CollectRemovedAncestors();
    }

    internal static void d(DocumentBase document, abb removedNodes)
    {
        Nab cleaner = new Nab(document, removedNodes);
        cleaner.Run();
    }

    private void Run()
    {
        this.RemoveBookmarks();
        Oab next = new Oab(this.document, this.removedNodes);
        next.c();
    }

    private void RemoveBookmarks()
    {
        this.RemoveCollectedBookmarks();
        this.RemoveBookmarksInRemovedContent();
    }

    private void RemoveCollectedBookmarks()
    {
        Pab collector = new Pab(this.document, this.removedNodes);
        // Pairs whose end is null are left in place.
        IDictionary<Node, Node> pairs = collector.d();
        foreach (KeyValuePair<Node, Node> pair in pairs)
        {
            if (pair.Value != null)
            {
                ((BookmarkEnd)pair.Value).Remove();
                ((BookmarkStart)pair.Key).Remove();
            }
        }
    }

    internal static bool j(Node node)
    {
        return node.NodeType == NodeType.Paragraph || node is iP;
    }

    private void RemoveBookmarksInRemovedContent()
    {
        NodeCollection starts = this.document.GetChildNodes(NodeType.BookmarkStart, true);
        IList<Node> nodes = starts.m();
        foreach (Node node in nodes)
        {
            BookmarkStart bookmarkStart = (BookmarkStart)node;
            if (IsRemovable(bookmarkStart.Name))
            {
                Bookmark bookmark = this.bookmarks[bookmarkStart.Name];
                if (this.IsInsideRemovedContent(bookmark))
                {
                    bookmark.Remove();
                }
            }
        }
    }

    private static bool IsRemovable(string name)
    {
        // The "_GoBack" bookmark is never removed here.
        return name != "_GoBack";
    }

    /// <summary>
    /// A bookmark is removed when every paragraph or iP it spans is removed. With no such block
    /// inside, it counts as removed only between two removed blocks or inside a removed cell.
    /// </summary>
    private bool IsInsideRemovedContent(Bookmark bookmark)
    {
        // The bookmark is not found (it could be removed).
        if (bookmark == null)
        {
            return false;
        }

        rva range = bookmark.q();
        bool containsBlock = false;
        foreach (Node node in range)
        {
            if (j(node))
            {
                if (!this.IsRemoved(node))
                {
                    return false;
                }

                containsBlock = true;
            }
        }

        if (!containsBlock)
        {
            return this.IsBetweenRemovedNodes(bookmark) || this.IsInRemovedCell(bookmark.BookmarkStart);
        }

        return true;
    }

    /// <summary>
    /// Only the nearest block on each side counts. With no block before the start or after the end,
    /// the result is false.
    /// </summary>
    private bool IsBetweenRemovedNodes(Bookmark bookmark)
    {
        bool previousRemoved = false;
        Node node = bookmark.BookmarkStart.PreviousSibling;
        while (node != null)
        {
            if (j(node))
            {
                // Look back from the beginning of the bookmark.
                previousRemoved = this.IsRemoved(node);
                break;
            }

            node = node.PreviousSibling;
        }

        if (!previousRemoved)
        {
            return false;
        }

        bool nextRemoved = false;
        node = bookmark.BookmarkEnd.NextSibling;
        while (node != null)
        {
            // Look forward from the end of the bookmark.
            if (j(node))
            {
                nextRemoved = this.IsRemoved(node);
                break;
            }

            node = node.NextSibling;
        }

        return nextRemoved;
    }

    private bool IsInRemovedCell(Node node)
    {
        Node cell = node.GetAncestor(NodeType.Cell);
        return cell != null && this.IsRemoved(cell);
    }

    private bool IsRemoved(Node node)
    {
        return this.removedNodes.r(node);
    }

    /// <summary>
    /// The order matters: each call reads the parents added by the call before it.
    /// </summary>
    private void CollectRemovedAncestors()
    {
        // Add a cell to the removed nodes when all of its child nodes are removed.
        AddFullyRemovedParents(this.removedNodes.z(), this.removedNodes.B(), NodeType.Cell);
        // Add a row to the removed nodes when all of its cells are removed.
        AddFullyRemovedParents(this.removedNodes.B(), this.removedNodes.A(), NodeType.Row);
        // Add a table to the removed nodes when all of its rows are removed.
        AddFullyRemovedParents(this.removedNodes.A(), this.removedNodes.C(), NodeType.Table);
    }

    /// <summary>
    /// lastParent skips rechecking the same parent for consecutive children. The Contains check
    /// keeps a parent from being added twice when its children are not consecutive.
    /// </summary>
    private static void AddFullyRemovedParents(IList<Node> removedChildren, IList<Node> removedParents, NodeType parentType)
    {
        Node lastParent = null;
        foreach (Node child in removedChildren)
        {
            CompositeNode parent = child.f();
            if (parent != lastParent && parent.NodeType == parentType && !removedParents.Contains(parent))
            {
                lastParent = parent;
                // Assume that all of the child nodes have been removed.
                bool allRemoved = true;
                // Find out if all of the nodes from the start to the end of the ancestor node, have been removed.
                Node sibling = parent.g();
                while (sibling != null)
                {
                    // Children that are not of the same type as the starting node are ignored.
                    if (sibling.NodeType == child.NodeType && !removedChildren.Contains(sibling))
                    {
                        allRemoved = false;
                        break;
                    }

                    sibling = sibling.n();
                }

                if (allRemoved)
                {
                    removedParents.Add(parent);
                }
            }
        }
    }
}
