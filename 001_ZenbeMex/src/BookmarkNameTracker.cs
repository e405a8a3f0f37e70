using ZenbeMex;

/// <summary>
/// Tracks the names of the bookmarks in a document.
/// </summary>
internal sealed class BookmarkNameTracker : INodeChangingCallback
{
    /// <summary>
    /// Existing bookmarks are recorded before the callback is registered, so later edits adjust an
    /// already populated state.
    /// </summary>
    internal BookmarkNameTracker(Document document)
    {
        m_document = document;
        AddChildBookmarks(document);

        document.AddNodeChangingCallback(this);
    }

    /// <summary>
    /// Must be called to stop receiving change notifications from the document.
    /// </summary>
    internal void Detach()
    {
        m_document.RemoveNodeChangingCallback(this);
    }

    private void AddChildBookmarks(CompositeNode node)
    {
        foreach (BookmarkStart bookmarkStart in node.GetChildNodes(NodeType.BookmarkStart, true))
        {
            AddBookmark(bookmarkStart);
        }
    }

    private void RemoveChildBookmarks(CompositeNode node)
    {
        foreach (BookmarkStart bookmarkStart in node.GetChildNodes(NodeType.BookmarkStart, true))
        {
            RemoveBookmark(bookmarkStart);
        }
    }

    private static string GetBookmarkName(BookmarkStart node)
    {
        // Names are lowercased, so names that differ only in case are treated as the same.
        return node.Name.ToLowerInvariant();
    }

    private void AddBookmark(BookmarkStart node)
    {
        string bookmarkName = GetBookmarkName(node);

        // A name not yet in the name set is added there; only repeated names are counted.
        if (GetBookmarkNames().Add(bookmarkName))
            return;

        int count;
        if (!m_namedBookmarksCount.TryGetValue(bookmarkName, out count))
            count = 1;

        count += 1;
        m_namedBookmarksCount[bookmarkName] = count;
    }

    private void RemoveBookmark(BookmarkStart node)
    {
        string bookmarkName = GetBookmarkName(node);

        // Get the count of bookmarks with the name and decrement it.
        int count;
        // When the count drops to 1 or below, the name's count entry is removed. A name with no
        // count entry is removed from the name set instead.
        if (m_namedBookmarksCount.TryGetValue(bookmarkName, out count))
        {
            count -= 1;

            if (count > 1)
                m_namedBookmarksCount[bookmarkName] = count;
            else
                m_namedBookmarksCount.Remove(bookmarkName);
        }
        else
        {
            GetBookmarkNames().Remove(bookmarkName);
        }
    }

    #region INodeChangingCallback Members

    void INodeChangingCallback.NodeInserting(NodeChangingArgs args)
    {
    }

    void INodeChangingCallback.NodeInserted(NodeChangingArgs args)
    {
        Node node = args.Node;

        // Checks nodes that will be added to the document via replace or insert method.
        if (!node.IsInside(m_document))
            return;

        // For a composite node, every nested bookmark start is processed, not just direct
        // children.
        if (node.IsComposite)
            AddChildBookmarks((CompositeNode)node);
        else if (node.NodeType == NodeType.BookmarkStart) 
            AddBookmark((BookmarkStart)node);
    }

    void INodeChangingCallback.NodeRemoving(NodeChangingArgs args)
    {
    }

    void INodeChangingCallback.NodeRemoved(NodeChangingArgs args)
    {
        // Checks nodes that will be removed from the document via replace or remove method.
        if (!args.OldParent.IsInside(m_document))
            return;

        Node node = args.Node;

        if (node.IsComposite)
            RemoveChildBookmarks((CompositeNode)node);
        else if (node.NodeType == NodeType.BookmarkStart)
            RemoveBookmark((BookmarkStart) node);
    }

    internal UniqueSet<string> GetBookmarkNames() => m_namedBookmarks;

    #endregion

    /// <summary>
    /// The document where bookmarks tracked.
    /// </summary>
    private readonly Document m_document;

    private readonly UniqueSet<string> m_namedBookmarks = new UniqueSet<string>();

    private readonly System.Collections.Generic.Dictionary<string, int> m_namedBookmarksCount = new System.Collections.Generic.Dictionary<string, int>();
}
