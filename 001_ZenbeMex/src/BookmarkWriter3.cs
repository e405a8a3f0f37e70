using ZenbeMex;
using System.Collections.Generic;


/// <summary>
/// A special class that allows to manage bookmark starts and bookmark ends on a
/// paragraph independently of the DocumentBuilder's current position.
/// </summary>
internal sealed partial class BookmarkWriter3
{
    internal BookmarkWriter3(DocumentBuilder builder)
    {
        this.mBuilder = builder;
    }

    /// <summary>
    /// Adds or removes a bookmark for the next paragraph.
    /// </summary>
    internal void QueueBookmark(string bookmarkName, bool add)
    {
        // Names are cut to their first 40 characters, so two names that share those characters
        // refer to the same bookmark.
        bookmarkName = bookmarkName.Substring(0, System.Math.Min(bookmarkName.Length, 40));

        if (add)
        {
            // If the bookmark is scheduled to be ended on the next paragraph, just cancel the scheduled end rather than
            // adding the bookmark.
            if (!this.mPendingEnds.Remove(bookmarkName))
            {
                // The new bookmark is inserted after the scheduled starts whose ends are also scheduled.
                int insertPos = 0;
                // Starts whose ends are also pending stay ahead of the new start, so they are
                // applied first.
                while (insertPos < this.mPendingStarts.Count && this.mPendingEnds.Contains(this.mPendingStarts[insertPos]))
                    insertPos++;

                this.mPendingStarts.Insert(insertPos, bookmarkName);
            }
        }
        else
            this.mPendingEnds.Add(bookmarkName);
    }

    /// <summary>
    /// Applies the scheduled bookmarks once the builder has moved to a new paragraph.
    /// </summary>
    internal void FlushIfNewParagraph()
    {
        // Flushes only after the builder has moved past the start of a paragraph other than the
        // last one flushed. An empty paragraph therefore never receives pending bookmarks.
        if (!this.mBuilder.IsAtStartOfParagraph && (object)this.mBuilder.CurrentParagraph != (object)this.mLastParagraph)
        {
            this.ApplyPendingBookmarks();
            // Recording the paragraph prevents a second flush within the same paragraph.
            this.mLastParagraph = this.mBuilder.CurrentParagraph;
        }
    }

    /// <summary>
    /// Ends all open bookmarks and removes duplicate bookmarks from the document.
    /// </summary>
    internal void Finish()
    {
        // Open bookmarks are ended first, so every bookmark has an end node before duplicates are
        // searched for.
        this.EndOpenBookmarks();
        this.RemoveDuplicateBookmarks();
    }

    /// <summary>
    /// Inserts bookmarks scheduled to begin or end at the current paragraph.
    /// </summary>
    internal void ApplyPendingBookmarks()
    {
        // Starts are applied before ends, so a bookmark both started and ended here opens and
        // closes at the same position.
        foreach (string bookmarkName in this.mPendingStarts)
        {
            this.mBuilder.StartBookmark(bookmarkName);
            this.mOpenBookmarks.Add(bookmarkName);
        }
        this.mPendingStarts.Clear();

        foreach (string bookmarkName in this.mPendingEnds)
        {
            this.mBuilder.EndBookmark(bookmarkName);
            // List.Remove drops only the first matching name.
            this.mOpenBookmarks.Remove(bookmarkName);
        }
        this.mPendingEnds.Clear();
    }

    /// <summary>
    /// Ends the bookmarks that are still open.
    /// </summary>
    private void EndOpenBookmarks()
    {
        foreach (string bookmarkName in this.mOpenBookmarks)
        {
            this.mBuilder.EndBookmark(bookmarkName);
        }
        this.mOpenBookmarks.Clear();
    }

    /// <summary>
    /// Removes duplicate bookmark nodes from the document.
    /// </summary>
    private void RemoveDuplicateBookmarks()
    {
        DuplicateBookmarkCollector visitor = new DuplicateBookmarkCollector();
        // Duplicates are only collected during the traversal. They are removed after Accept
        // returns, so the tree is not changed mid-walk.
        this.mBuilder.Document.Accept(visitor);

        foreach (Node bookmark in visitor.cliw())
            bookmark.Remove();
    }

    private sealed partial class DuplicateBookmarkCollector : DocumentVisitor
    {
        internal DuplicateBookmarkCollector()
        {
            this.mDuplicates = new List<Node>();
        }

        public override VisitorAction VisitBookmarkStart(BookmarkStart startBmark)
        {
            if (this.mStarts.TryGetValue(startBmark.Name, out BookmarkStart oldDuplicate))
            {
                // If an end node was encountered before, this is a new duplicate bookmark,
                // otherwise the node found is the original so we need to remove it instead.
                if (this.mEnds.ContainsKey(startBmark.Name))
                    this.cliw().Add(startBmark);
                else
                    this.cliw().Add(oldDuplicate);
            }

            // The latest start with a name becomes the reference for later starts with that name.
            this.mStarts[startBmark.Name] = startBmark;

            return VisitorAction.Continue;
        }

        public override VisitorAction VisitBookmarkEnd(BookmarkEnd endBmark)
        {
            // For ends, the earlier end is always the one marked for removal, and the latest end
            // is kept.
            if (this.mEnds.TryGetValue(endBmark.Name, out BookmarkEnd oldDuplicate))
                this.cliw().Add(oldDuplicate);

            this.mEnds[endBmark.Name] = endBmark;

            return VisitorAction.Continue;
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly List<Node> mDuplicates;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly Dictionary<string, BookmarkStart> mStarts = new Dictionary<string, BookmarkStart>();
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly Dictionary<string, BookmarkEnd> mEnds = new Dictionary<string, BookmarkEnd>();
    }

    private readonly DocumentBuilder mBuilder;
    private Paragraph mLastParagraph;
    private readonly List<string> mPendingStarts = new List<string>();
    private readonly List<string> mPendingEnds = new List<string>();
    private readonly List<string> mOpenBookmarks = new List<string>();
}
