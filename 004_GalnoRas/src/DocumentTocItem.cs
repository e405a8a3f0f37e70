using System;
using System.Diagnostics;
using System.IO;
using GalnoRas.Parser.Data;

/// <summary>
/// Extract table of contents data from supported document formats.
/// </summary>
internal sealed class DocumentTocItem : TocItem
{
    /// <summary>
    /// Document format
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ChmReader documentFormat;

    /// <summary>
    /// Initializes a new instance of the <see cref="DocumentTocItem"/> class.
    /// </summary>
    /// <param name="documentFormat">External documents format </param>
    /// <param name="depth">The depth.</param>
    /// <param name="title">The title.</param>
    /// <param name="pageIndex">Index of the page.</param>
    public DocumentTocItem(ChmReader documentFormat, int depth, string title, int? pageIndex)
        : base(depth, title, pageIndex)
    {
        // The reader is required because ExtractText passes it on to HtmlFormattedTextReader.
        if (documentFormat == null)
            throw new ArgumentNullException("documentFormat");
        // ExtractText throws InvalidOperationException when PageIndex has no value, so items
        // without a page index cannot give text.
        this.documentFormat = documentFormat;
    }

    /// <summary>
    /// Extracts text from the document page.
    /// </summary>
    /// <returns>A <see cref="T:System.IO.TextReader" /> instance initialized with extracted text.</returns>
    /// <exception cref="T:System.InvalidOperationException">PageIndex is not specified.</exception>
    public override TextReader ExtractText()
    {
        // Check if page number specified
        if (!PageIndex.HasValue)
            throw new InvalidOperationException();

        // Extract text from the document page by number
        return new HtmlFormattedTextReader(documentFormat, PageIndex, null);
    }
}
