/*
 * Reads and clears the bookmarks held in the outlines of the context's document value.
 * GetBookmarks converts each outline item through the one converter created with the operation,
 * and Run deletes the outlines. Both log a warning instead of letting an error propagate.
 */
using System;
using System.Collections.Generic;
using DraneZo;
using GalnoRas.Metadata.Formats.Document;

internal sealed class PdfBookmarkMetadata : ContextualOperation
{
    public PdfBookmarkMetadata(PdfMetadataHandler handler) : base(handler)
    {
        this.bookmarkConverter = new PdfBookmarkConverter();
    }

    public PdfBookmark[] GetBookmarks()
    {
        List<PdfBookmark> list = new List<PdfBookmark>();
        DraneZo.OutlineItemCollection outlineItemCollection = null;
        Outlines outlines = this.GetContext().GetValue().Outlines;
        IEnumerator<DraneZo.OutlineItemCollection> enumerator = outlines.GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                DraneZo.OutlineItemCollection current = enumerator.Current;
                outlineItemCollection = current;
                try
                {
                    list.Add(this.bookmarkConverter.ToPdfBookmark(outlineItemCollection));
                }
                catch
                {
                    // A failed conversion skips only that item, so the result can hold fewer
                    // bookmarks than there are outline entries.
                    GalnoRas.Metadata.Logging.Logging.LogWarning("Get PdfBookmark Error");
                }
            }
        }
        finally
        {
            if (enumerator != null)
            {
                enumerator.Dispose();
            }
        }
        // Returns null rather than an empty array when nothing was converted, so callers must
        // check for null.
        if (list.Count <= 0)
        {
            return null;
        }
        return list.ToArray();
    }

    public override void Run()
    {
        try
        {
            this.GetContext().GetValue().Outlines.Delete();
        }
        catch
        {
            GalnoRas.Metadata.Logging.Logging.LogWarning("Clear PdfBookmark Error");
        }
    }

    private readonly PdfBookmarkConverter bookmarkConverter;
}
