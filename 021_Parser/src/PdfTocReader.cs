using System;
using System.Collections.Generic;
using DraneZo.Facades;
using GalnoRas.Parser.Data;

/// <summary>
/// Represents internal class containing the PDF document TOC.
/// </summary>
internal sealed class PdfTocReader
{
    private readonly PdfDocumentParser parser;
    private readonly DraneZo.Document document;
    private IList<TocItem> tocItems;

    /// <summary>
    /// Initializes a new instance of the <see cref="PdfTocReader"/> class.
    /// </summary>
    /// <param name="factory">The file reader factory.</param>
    /// <param name="document">The document.</param>
    public PdfTocReader(PdfDocumentParser factory, DraneZo.Document document)
    {
        // Both arguments are required. Each TOC entry keeps a reference to the parser, and the
        // bookmarks are read from the document.
        if (factory == null)
            throw new ArgumentNullException(ResourceStrings.azv(844078701));
        if (document == null)
            throw new ArgumentNullException(ResourceStrings.azv(844078614));
        this.parser = factory;
        this.document = document;
    }

    /// <summary>
    /// Gets the document TOC.
    /// </summary>
    /// <returns>The document table of contents.</returns>
    public IList<TocItem> GetTocItems()
    {
        // The bookmarks are read only on first access, and the same list instance is returned on
        // every later call.
        if (this.tocItems == null)
        {
            this.tocItems = this.LoadTocItems();
        }
        return this.tocItems;
    }

    /// <summary>
    /// Reads the document TOC from the PDF bookmarks.
    /// </summary>
    /// <returns>The document table of contents.</returns>
    private IList<TocItem> LoadTocItems()
    {
        IList<TocItem> items = new List<TocItem>();
        // Only bookmarks are read, so a document without them produces an empty list rather than
        // null.
        PdfBookmarkEditor helper = new PdfBookmarkEditor();
        helper.BindPdf(this.document);
        foreach (Bookmark bookmark in helper.ExtractBookmarks())
        {
            // Bookmark levels and page numbers are 1-based, while TOC entries use 0-based values.
            // For example, a top-level bookmark on page 3 becomes level 0, page 2. The point is
            // built from the bookmark's display left and top coordinates.
            items.Add(new TocEntry(this.parser, new Point(bookmark.PageDisplay_Left, bookmark.PageDisplay_Top), bookmark.Level - 1, bookmark.Title, bookmark.PageNumber - 1));
        }
        return items;
    }
}
