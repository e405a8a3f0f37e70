/*
 * Reads the document's bookmarks once and turns each one into a table-of-contents entry. The
 * constructor requires both the parser and the document, and GetTocItems builds the list through
 * ReadTocItems on first use and returns that same list afterwards.
 */
using System;
using System.Collections.Generic;
using DraneZo.Facades;
using GalnoRas.Parser.Data;
using Point = GalnoRas.Parser.Data.Point;

internal sealed class BookmarkTocReader
{
    private readonly PdfPageParser parser;

    private readonly DraneZo.Document document;

    private IList<TocItem> tocItems;

    public BookmarkTocReader(PdfPageParser parser, DraneZo.Document document)
    {
        if (parser == null)
        {
            throw new ArgumentNullException("parser");
        }

        if (document == null)
        {
            throw new ArgumentNullException("document");
        }

        this.parser = parser;
        this.document = document;
    }

    public IList<TocItem> GetTocItems()
    {
        if (this.tocItems == null)
        {
            this.tocItems = this.ReadTocItems();
        }

        return this.tocItems;
    }

    private IList<TocItem> ReadTocItems()
    {
        IList<TocItem> list = new List<TocItem>();
        PdfBookmarkEditor pdfBookmarkEditor = new PdfBookmarkEditor();
        ((Facade)pdfBookmarkEditor).BindPdf(document);
        using (List<Bookmark>.Enumerator enumerator = ((List<Bookmark>)pdfBookmarkEditor.ExtractBookmarks()).GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                Bookmark bookmark = enumerator.Current;
                // Level and page number are shifted down by one, so a bookmark at level 1 on page
                // 3 becomes an item at level 0 on page index 2.
                list.Add(new ParsedTocItem(parser, new Point(bookmark.PageDisplay_Left, bookmark.PageDisplay_Top), bookmark.Level - 1, bookmark.Title, bookmark.PageNumber - 1));
            }
        }

        return list;
    }
}
