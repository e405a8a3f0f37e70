/*
 * Handles bookmark nodes while building HTML output. A bookmark end becomes a span carrying a
 * -aw-bookmark-end style with the sanitized name, and the _GoBack bookmark is dropped.
 * InsertBookmarkEnd returns the next sibling to continue from. SkipGoBackBookmark returns the node
 * to resume at, or null when nothing is skipped.
 */
using System;
using ZenbeMex;

internal static class BookmarkConverter
{
    internal static Node InsertBookmarkEnd(BookmarkEnd node, ElementNode4 destination, bool topLevel)
    {
        if (node == null)
        {
            throw new ArgumentNullException(
                "bookmarkEnd",
                $"Internal error — Specified {(topLevel ? "high-level" : "low-level")} BookmarkEnd node cannot be NULL");
        }
        if (destination == null)
        {
            throw new ArgumentNullException(
                "basementElement",
                "Internal error - Destination HTML element is NULL");
        }

        // This match ignores case, while SkipGoBackBookmark matches _GoBack case-sensitively.
        if (node.Name.Equals("_GoBack", StringComparison.OrdinalIgnoreCase))
        {
            return node.NextSibling;
        }

        string bookmarkId = CssIdentifiers2.SanitizeIdentifier(node.Name, true);

        var clonedNode = new SpanElement2();
        clonedNode.GetContext().Add(new InlineStyle(new CssDeclaration2("-aw-bookmark-end", bookmarkId)));

        // A low-level end is added straight into destination, and a top-level end is registered
        // through ParagraphHelpers instead.
        if (!topLevel)
            destination.__n5bb69b97433e57662bcee3a9<SpanElement2>(clonedNode);
        else
            ParagraphHelpers.RegisterHandler(destination.__n337df02489c89436ceeee297().bkxp(), clonedNode);

        return node.NextSibling;
    }
    internal static Node SkipGoBackBookmark(Node node)
    {
        if (node == null || node.NodeType != NodeType.BookmarkStart)
        {
            return null;
        }

        if (!(node is BookmarkStart)) { throw new InvalidOperationException("Internal error - ZenbeMex-based mismatch: Node with 'BookmarkStart' flag cannot be casted to the 'BookmarkStart' type"); }
        BookmarkStart bookmarkStart = (BookmarkStart)node;

        if (!bookmarkStart.Name.Equals("_GoBack", StringComparison.Ordinal))
        {
            return null;
        }

        // Only an empty _GoBack is skipped, by returning the node after its end. A null result
        // tells the caller not to skip.
        if (string.IsNullOrEmpty(bookmarkStart.Bookmark.Text))
        {
            return bookmarkStart.Bookmark.BookmarkEnd.NextSibling;
        }

        return null;
    }
}
