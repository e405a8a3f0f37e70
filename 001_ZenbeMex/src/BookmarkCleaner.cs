/*
 * Removes bookmarks that fall inside a selection, then passes the same document and rules to
 * NodeRemover.axpm. The constructor does the preparation: it indexes bookmarks by name, takes the
 * rules from selection.antd(), and fills the rules' container lists bottom-up, cells before rows
 * before tables. Run then deletes the start and end of every pair from BookmarkPairCollector.dxxg
 * whose end is non-null. Next it removes whole bookmarks whose covered paragraphs or notes all
 * pass rules.ante. Clean is the only way to create an instance, so these steps always run in this
 * order.
 */
using System;
using System.Collections.Generic;

using ZenbeMex;

using ZenbeMex.Fonts;

internal sealed class BookmarkCleaner
{
    private readonly DocumentBase document;
    private readonly CleanupRules rules;
    private readonly BookmarkIndex bookmarks;

    private BookmarkCleaner(DocumentBase doc, CleanupRules selection)
    {
        document = doc;
        // The document is cast to Document here, so any other DocumentBase subtype throws
        // InvalidCastException during construction.
        bookmarks = new BookmarkIndex((Document)doc);
        // Every later selection test and container list uses what antd returns.
        this.rules = selection.antd();
        // Runs inside the constructor, so the cell, row and table lists are filled before any
        // bookmark or node is removed.
        CollectContainers();
    }

    internal static void Clean(DocumentBase d, CleanupRules e)
    {
        BookmarkCleaner cleaner = new BookmarkCleaner(d, e);
        cleaner.Run();
    }

    private void Run()
    {
        // Bookmark checks read sibling and ancestor links, so they run before NodeRemover.axpm.
        RemoveBookmarks();
        NodeRemover remover = new NodeRemover(document, rules);
        remover.axpm();
    }

    private void RemoveBookmarks()
    {
        // Pairs go first, and a start removed here is no longer found by the deep search in the
        // next step.
        RemoveBookmarkPairs();
        RemoveSelectedBookmarks();
    }

    private void RemoveBookmarkPairs()
    {
        BookmarkPairCollector helper = new BookmarkPairCollector(document, rules);
        foreach (System.Collections.Generic.KeyValuePair<ZenbeMex.Node, ZenbeMex.Node> pair in helper.dxxg())
        {
            // A pair with a null Value stays in place. Otherwise the key must be a BookmarkStart
            // and the value a BookmarkEnd, or the casts throw InvalidCastException. The end is
            // removed before the start.
            if (pair.Value != null)
            {
                ((ZenbeMex.BookmarkEnd)pair.Value).Remove();
                ((ZenbeMex.BookmarkStart)pair.Key).Remove();
            }
        }
    }

    /// <summary>
    /// Only paragraphs and note nodes are the block units whose selection decides a bookmark;
    /// tables, rows and cells are not counted here.
    /// </summary>
    internal static bool IsBlockNode(ZenbeMex.Node node)
    {
        return (node.NodeType == NodeType.Paragraph || node is NoteNode);
    }

    private void RemoveSelectedBookmarks()
    {
        // The deep search (true) also finds starts nested inside tables.
        foreach (ZenbeMex.BookmarkStart start in document.GetChildNodes(ZenbeMex.NodeType.BookmarkStart, true).fhhi())
        {
            // Bookmarks with one fixed name are never removed here. The index may give null for a
            // name, and IsBookmarkSelected treats null as not selected.
            if (IsRemovableName(start.Name))
            {
                Bookmark bm = bookmarks[start.Name];
                if (IsBookmarkSelected(bm))
                {
                    bm.Remove();
                }
            }
        }
    }

    private static bool IsRemovableName(string name)
    {
        return (name != StringTable.cgza(1247276548));
    }

    /// <summary>
    /// A bookmark counts as selected when at least one paragraph or note is in bm.fcoi() and every
    /// one of them passes IsSelected. Paragraphs A and B both selected gives true; A selected and B
    /// not gives false at once. With no block node in the range, it falls back to the neighbouring
    /// block siblings or the enclosing cell.
    /// </summary>
    private bool IsBookmarkSelected(Bookmark bm)
    {
        if (bm == null)
        {
            return false;
        }

        BarcodeResult nodes = bm.fcoi();
        bool anythingSelected = false;
        foreach (ZenbeMex.Node node in nodes)
        {
            if (IsBlockNode(node))
            {
                if (!IsSelected(node))
                {
                    return false;
                }

                anythingSelected = true;
            }
        }

        return anythingSelected ? true : (AreNeighborsSelected(bm) || IsInSelectedCell(bm.BookmarkStart));
    }

    /// <summary>
    /// Looks for the nearest paragraph or note before the start and after the end, among same-level
    /// siblings only. Both must exist and be selected. When the first walk fails, the second is
    /// skipped.
    /// </summary>
    private bool AreNeighborsSelected(Bookmark bm)
    {
        bool anythingBeforeSelected = false;
        ZenbeMex.Node n = bm.BookmarkStart.PreviousSibling;
        while (n != null)
        {
            if (IsBlockNode(n))
            {
                anythingBeforeSelected = IsSelected(n);
                break;
            }

            n = n.PreviousSibling;
        }

        if (!anythingBeforeSelected)
        {
            return false;
        }

        bool anythingAfterSelected = false;
        n = bm.BookmarkEnd.NextSibling;
        while (n != null)
        {
            if (IsBlockNode(n))
            {
                anythingAfterSelected = IsSelected(n);
                break;
            }

            n = n.NextSibling;
        }

        return anythingAfterSelected;
    }

    /// <summary>
    /// Only the nearest Cell ancestor is checked, and a node outside any table gives false.
    /// </summary>
    private bool IsInSelectedCell(ZenbeMex.Node node)
    {
        ZenbeMex.CompositeNode cell = node.GetAncestor(ZenbeMex.NodeType.Cell);
        return cell == null ? false : IsSelected(cell);
    }

    private bool IsSelected(ZenbeMex.Node node)
    {
        return rules.ante(node);
    }

    private void CollectContainers()
    {
        // Each call's output list is the next call's input: cells collected into antj are the
        // candidates for rows in anti, which feed tables in antk, so this order must stay.
        CollectFullySelectedContainers(rules.anth(), rules.antj(), ZenbeMex.NodeType.Cell);
        CollectFullySelectedContainers(rules.antj(), rules.anti(), ZenbeMex.NodeType.Row);
        CollectFullySelectedContainers(rules.anti(), rules.antk(), ZenbeMex.NodeType.Table);
    }

    /// <summary>
    /// Adds a parent of the given type when every child of the same node type as the current node
    /// is in nodes; children of other types are ignored. A row holding cells c1, c2, c3 is added
    /// when nodes has all three, and not when c3 is missing.
    /// </summary>
    private static void CollectFullySelectedContainers(IList<ZenbeMex.Node> nodes, IList<ZenbeMex.Node> selectedContainers, ZenbeMex.NodeType type)
    {
        ZenbeMex.CompositeNode parent;
        ZenbeMex.Node innerNode;
        ZenbeMex.CompositeNode lastParent = null;

        foreach (ZenbeMex.Node node in nodes)
        {
            parent = node.fhfs();
            // lastParent avoids rechecking one parent for consecutive children. parent must be
            // non-null, or reading NodeType throws.
            if (((object)parent != (object)lastParent) && parent.NodeType == type && !selectedContainers.Contains(parent))
            {
                lastParent = parent;

                bool allContents = true;
                for (innerNode = parent.fcux(); innerNode != null; innerNode = innerNode.fhfy())
                {
                    if (innerNode.NodeType == node.NodeType && !nodes.Contains(innerNode))
                    {
                        allContents = false;
                        break;
                    }
                }

                if (allContents)
                {
                    selectedContainers.Add(parent);
                }
            }
        }
    }
}
