/*
 * Wraps a document writer as a load result and exposes its payload and pages. A null writer gives
 * null content, a null payload, a count of zero and null for any item.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class ListItemAdapter : LoadResult
{
    private readonly IDocumentWriter writer;

    internal ListItemAdapter(IDocumentWriter writer)
    {
        this.writer = writer;
    }

    private IDocumentWriter GetWriter()
    {
        return writer;
    }

    public object GetContent()
    {
        return GetWriter();
    }

    public object GetPayload()
    {
        IDocumentWriter documentWriter = GetWriter();
        if (documentWriter == null)
        {
            return null;
        }
        return documentWriter.GetPayload();
    }

    public int GetItemCount()
    {
        IDocumentWriter documentWriter = GetWriter();
        if (documentWriter == null)
        {
            return 0;
        }
        // The count is the size of the page list that the writer returns.
        return documentWriter.GetPages().Count;
    }

    /// <summary>
    /// Indices are 1-based, so index 1 returns pages[0]. An index of 0, or one past the count,
    /// fails in the List indexer.
    /// </summary>
    public object GetItem(int index)
    {
        IDocumentWriter documentWriter = GetWriter();
        if (documentWriter == null)
        {
            return null;
        }
        List<IFileInfo> pages = documentWriter.GetPages();
        return pages[index - 1];
    }
}
