/*
 * Places bookmark start and end nodes into a document as a DocumentBuilder writes it, and keeps
 * bookmark names unique without regard to case. StartBookmark and EndBookmark insert nodes at
 * once, at the builder's position or inside a structured document tag just before an empty
 * paragraph. The tracked and range methods record names in a BookmarkRegistry; EndTrackedBookmark
 * and FinalizeBookmarks later turn those records into nodes, and FinalizeBookmarks can also remove
 * unprotected ones. Attach must run before the other methods because they use the builder and the
 * session. Names are checked against the registry, the started names and the bookmarks already in
 * the document.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using ZenbeMex;
using ZenbeMex.Markup;

internal sealed partial class BookmarkManager
{
    /// <summary>
    /// Holds the latest end node for each name, so a later end for the same name can remove and
    /// replace the earlier one. EndBookmark keys it by the name as passed; the tracked paths key it
    /// by the lowercased, escaped name.
    /// </summary>
    private readonly LookupTable2<BookmarkEnd> bookmarkEnds;

    /// <summary>
    /// May be null; when it is set, GetBookmarkName passes every name through Escape.
    /// </summary>
    private readonly IStringCheck stringCheck;

    /// <summary>
    /// Lowercased URI fragments from RegisterProtectedName. FinalizeBookmarks(false) builds ranges
    /// only for these names and removes tracked bookmarks whose names are not in this set.
    /// </summary>
    private readonly UniqueSet<string> protectedNames;

    private readonly BookmarkRegistry registry;

    /// <summary>
    /// Lowercased names given to StartBookmark. IsNameTaken checks it, and EndBookmark writes an
    /// end only for a name found here.
    /// </summary>
    private readonly UniqueSet<string> startedNames;

    /// <summary>
    /// Names whose end was written with commit set. A later end for one of these names is ignored,
    /// while an uncommitted end can still be replaced.
    /// </summary>
    private readonly UniqueSet<string> endedNames;

    private DocumentBuilder builder;

    private BookmarkSession session;

    /// <summary>
    /// Lowercased names of bookmarks already in the document. Null means they have not been
    /// collected yet; IsNameTaken then fills the set by visiting the document.
    /// </summary>
    private UniqueSet<string> existingNames;

    /// <summary>
    /// names may be null, in which case the document scan is put off until IsNameTaken or Attach
    /// decides on it.
    /// </summary>
    internal BookmarkManager(IStringCheck check, UniqueSet<string> names)
    {
        stringCheck = check;
        protectedNames = new UniqueSet<string>();
        registry = new BookmarkRegistry();
        existingNames = names;
        startedNames = new UniqueSet<string>();
        endedNames = new UniqueSet<string>();
        bookmarkEnds = new LookupTable2<BookmarkEnd>();
    }

    internal void Attach(DocumentBuilder documentBuilder, BookmarkSession bookmarkSession, bool collectExisting)
    {
        builder = documentBuilder;
        session = bookmarkSession;
        // With collectExisting false and no supplied set, an empty set is installed, so the
        // document is never scanned. With true, a null set stays null and is filled lazily.
        if (!collectExisting && existingNames == null)
        {
            existingNames = new UniqueSet<string>();
        }
    }

    internal void StartBookmark(string str, bool ignoreStructuredTag, bool commit)
    {
        if (!StringHelper.IsValid(str))
        {
            return;
        }

        // The lowercased copy is used only for uniqueness checks; the node gets str with its
        // original casing.
        string text = str.ToLowerInvariant();
        if (IsNameTaken(text))
        {
            return;
        }

        if (commit)
        {
            session.Commit();
        }

        // When the current paragraph is empty and directly follows a structured document tag, the
        // start goes inside the tag after its last child instead of at the builder's position.
        if (!ignoreStructuredTag && builder.CurrentParagraph.PrecedingNode != null && !builder.CurrentParagraph.HasChildNodes && builder.CurrentParagraph.PrecedingNode.NodeType == NodeType.StructuredDocumentTag)
        {
            BookmarkStart bookmarkStart = new BookmarkStart(builder.Document, str);
            StructuredDocumentTag structuredDocumentTag = (StructuredDocumentTag)builder.CurrentParagraph.PrecedingNode;
            structuredDocumentTag.InsertAfter<BookmarkStart>(bookmarkStart, structuredDocumentTag.LastChild);
        }
        else
        {
            builder.StartBookmark(str);
        }

        startedNames.Add(text);
    }

    /// <summary>
    /// Writes an end only for a name that StartBookmark has started and that no committed end has
    /// closed; any other call returns without effect.
    /// </summary>
    internal void EndBookmark(string str, bool ignoreStructuredTag, bool commit)
    {
        if (!StringHelper.IsValid(str))
        {
            return;
        }

        string text = str.ToLowerInvariant();
        if (endedNames.Contains(text))
        {
            return;
        }

        if (!startedNames.Contains(text))
        {
            return;
        }

        if (commit)
        {
            session.Commit();
        }

        // Any earlier end for this name is taken out of the document and the table, so at most one
        // end recorded here stays in the document.
        if (GetEnds().ContainsKey(str))
        {
            GetEnds()[str].Remove();
            GetEnds().Remove(str);
        }

        BookmarkEnd bookmarkEnd;
        if (!ignoreStructuredTag && builder.CurrentParagraph.PrecedingNode != null && !builder.CurrentParagraph.HasChildNodes && builder.CurrentParagraph.PrecedingNode.NodeType == NodeType.StructuredDocumentTag)
        {
            bookmarkEnd = new BookmarkEnd(builder.Document, str);
            StructuredDocumentTag structuredDocumentTag = (StructuredDocumentTag)builder.CurrentParagraph.PrecedingNode;
            structuredDocumentTag.InsertAfter<BookmarkEnd>(bookmarkEnd, structuredDocumentTag.LastChild);
        }
        else
        {
            bookmarkEnd = builder.EndBookmark(str);
        }

        GetEnds().Set(str, bookmarkEnd);
        // Only a committed end locks the name; an uncommitted end can be replaced by a later call.
        if (commit)
        {
            endedNames.Add(text);
        }
    }

    /// <summary>
    /// Inserts the start at the builder now and creates the matching end detached, pairing both in
    /// the registry; EndTrackedBookmark inserts that end later. Returns null when the name is
    /// invalid or already taken.
    /// </summary>
    internal BookmarkStart StartTrackedBookmark(IStyledNode2 node)
    {
        string text = GetBookmarkName(node);
        if (!StringHelper.IsValid(text))
        {
            return null;
        }

        if (IsNameTaken(text))
        {
            return null;
        }

        BookmarkStart bookmarkStart = builder.StartBookmark(text);
        BookmarkEnd bookmarkEnd = new BookmarkEnd(builder.Document);
        bookmarkEnd.Name = text;
        Bookmark value = new Bookmark(bookmarkStart, bookmarkEnd);
        registry.Add(text, value);
        return bookmarkStart;
    }

    internal BookmarkEnd EndTrackedBookmark(IStyledNode2 node)
    {
        string text = GetBookmarkName(node);
        if (!StringHelper.IsValid(text))
        {
            return null;
        }

        Bookmark bookmark = registry.GetBookmark(text);
        if (bookmark == null)
        {
            return null;
        }

        // An end that already has a parent has been inserted once, so a repeat call returns null
        // and leaves it where it is.
        if (bookmark.BookmarkEnd.ParentNode != null)
        {
            return null;
        }

        builder.InsertNode(bookmark.BookmarkEnd);
        GetEnds().Set(text, bookmark.BookmarkEnd);
        return bookmark.BookmarkEnd;
    }

    /// <summary>
    /// Records a range that starts at the current paragraph; no nodes are inserted until
    /// FinalizeBookmarks.
    /// </summary>
    internal void StartBookmarkAtParagraph(IBookmarkTarget target)
    {
        string text = GetBookmarkName((IStyledNode2)target);
        if (!StringHelper.IsValid(text))
        {
            return;
        }

        if (IsNameTaken(text))
        {
            return;
        }

        BookmarkRange value = new BookmarkRange();
        value.Start(builder.CurrentParagraph);
        registry.AddRange(text, builder.CurrentParagraph, value);
    }

    internal void TrackTable(IBookmarkTarget target, ZenbeMex.Tables.Table table)
    {
        // The table is recorded against the current paragraph before the name is checked, so this
        // happens even when the target has no usable name.
        registry.AddTable(builder.CurrentParagraph, table);
        string text = GetBookmarkName((IStyledNode2)target);
        if (!StringHelper.IsValid(text))
        {
            return;
        }

        if (IsNameTaken(text))
        {
            return;
        }

        BookmarkRange value = new BookmarkRange();
        // A table range starts and ends on the table itself, so CloseBookmark never changes its
        // end.
        value.Start(table);
        value.End(table);
        registry.AddRange(text, builder.CurrentParagraph, value);
    }

    internal void EndBookmarkAtParagraph(IBookmarkTarget target)
    {
        string text = GetBookmarkName((IStyledNode2)target);
        if (!StringHelper.IsValid(text))
        {
            return;
        }

        if (IsNameTaken(text))
        {
            return;
        }

        BookmarkRange value = new BookmarkRange();
        value.Start(builder.CurrentParagraph);
        registry.AddRange(text, builder.CurrentParagraph, value);
    }

    internal void CloseBookmark(IBookmarkTarget target)
    {
        string text = GetBookmarkName((IStyledNode2)target);
        if (!StringHelper.IsValid(text))
        {
            return;
        }

        BookmarkRange range = registry.GetRange(text);
        if (range == null)
        {
            return;
        }

        // Only a range without an end is closed, so the first CloseBookmark for a name sets the
        // end and later calls leave it alone.
        if (range.End() == null)
        {
            range.End(builder.CurrentParagraph);
        }
    }

    /// <summary>
    /// With all true, every registered range becomes a start and end pair, and the method returns.
    /// With false, only protected names are converted, and tracked bookmark pairs whose names are
    /// not protected are then removed.
    /// </summary>
    internal void FinalizeBookmarks(bool all)
    {
        foreach (string item in registry.GetNames())
        {
            if (!all && !protectedNames.Contains(item))
            {
                continue;
            }

            BookmarkRange range = registry.GetRange(item);
            if (range != null)
            {
                CompositeNode parentNode = range.Start().ParentNode;
                BookmarkStart bookmarkStart = new BookmarkStart(builder.Document, item);
                BookmarkEnd bookmarkEnd = new BookmarkEnd(builder.Document, item);
                // A closed range gets its start before the range's start node and its end right
                // after the range's end node, so both nodes lie inside. An open range gets a start
                // and end placed back to back after its start node, giving an empty bookmark.
                if (range.End() != null)
                {
                    parentNode.InsertBefore<BookmarkStart>(bookmarkStart, range.Start());
                    range.End().InsertAfterSelf(bookmarkEnd);
                }
                else
                {
                    parentNode.InsertAfter<BookmarkStart>(bookmarkStart, range.Start());
                    parentNode.InsertAfter<BookmarkEnd>(bookmarkEnd, bookmarkStart);
                }

                GetEnds().Set(item, bookmarkEnd);
            }
        }

        if (all)
        {
            return;
        }

        LookupTable2<Bookmark>.Enumerator enumerator = registry.GetBookmarks();
        while (enumerator.MoveNext())
        {
            // Removing a pair also drops its end from the ends table, so the table never points at
            // a removed node.
            if (!protectedNames.Contains(enumerator.CurrentKey()) && enumerator.CurrentValue() != null)
            {
                enumerator.CurrentValue().Remove();
                GetEnds().Remove(enumerator.CurrentValue().Name);
            }
        }
    }

    internal void RegisterProtectedName(string str)
    {
        // Only strings that UriPathHelper treats as prefixed paths count; their fragment is stored
        // in lowercase.
        if (!UriPathHelper.IsPrefixedPath(str))
        {
            return;
        }

        string text = UriPathHelper.GetFragment(str).ToLowerInvariant();
        if (!protectedNames.Contains(text))
        {
            protectedNames.Add(text);
        }
    }

    internal bool IsAdded(string str)
    {
        // Checks only names started by StartBookmark; tracked and range names are not seen here.
        return startedNames.Contains(str.ToLowerInvariant());
    }

    internal LookupTable2<BookmarkEnd> GetEnds()
    {
        return bookmarkEnds;
    }

    /// <summary>
    /// Cheap in-memory sets are checked first, and the document is scanned only when they miss and
    /// no name set exists yet. For example, "Intro" after StartBookmark("intro") returns true.
    /// </summary>
    private bool IsNameTaken(string str)
    {
        string text = str.ToLowerInvariant();
        if (registry.Contains(text) || startedNames.Contains(text))
        {
            return true;
        }

        if (existingNames == null)
        {
            existingNames = new UniqueSet<string>();
            builder.Document.Accept(new NameCollector(existingNames));
        }

        return existingNames.Contains(text);
    }

    private string GetBookmarkName(IStyledNode2 node)
    {
        // A missing attribute yields string.Empty. A present name is lowercased before escaping,
        // so it compares the same way as the lowercased name sets.
        string text = ((INode2)node).GetAttribute(StringTable2.Lookup(-2076903949));
        if (text == null)
        {
            return string.Empty;
        }

        text = text.ToLowerInvariant();
        if (stringCheck != null)
        {
            text = stringCheck.Escape(text);
        }

        return text;
    }

    private sealed partial class BookmarkRegistry
    {
        private readonly LookupTable2<Bookmark> bookmarks;

        private readonly LookupTable2<BookmarkRange> ranges;

        private readonly List<string> names;

        private readonly Dictionary<Node, List<string>> namesByNode;

        internal BookmarkRegistry()
        {
            bookmarks = new LookupTable2<Bookmark>();
            ranges = new LookupTable2<BookmarkRange>();
            names = new List<string>();
            namesByNode = new Dictionary<Node, List<string>>();
        }
    }

    private sealed partial class BookmarkRange
    {
        /// <summary>
        /// start and end are the nodes a range covers; end stays null until it is set, and
        /// FinalizeBookmarks then builds an empty bookmark.
        /// </summary>
        private Node start;

        private Node end;
    }

    /// <summary>
    /// Adds the lowercased name of every BookmarkStart it visits into the set it was given.
    /// IsNameTaken passes its own existingNames, so the results land there, and Continue keeps the
    /// walk going through the whole tree.
    /// </summary>
    private sealed class NameCollector : DocumentVisitor
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly UniqueSet<string> names;

        internal NameCollector(UniqueSet<string> collected)
        {
            names = collected;
        }

        public override VisitorAction VisitBookmarkStart(BookmarkStart bookmarkStart)
        {
            names.Add(bookmarkStart.Name.ToLowerInvariant());
            return VisitorAction.Continue;
        }
    }
}
