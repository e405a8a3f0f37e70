using System;
using System.IO;
using System.Diagnostics;
using GalnoRas.Parser.Data;

/// <summary>
/// Represents a TOC item.
/// </summary>
internal sealed class ParsedTocItem2 : TocItem
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly HtmlParserDocument parser;

    /// <summary>
    /// A parser is required because ExtractText delegates to it; level, text and page number are
    /// passed to the base class unchanged.
    /// </summary>
    public ParsedTocItem2(HtmlParserDocument parser, int level, string text, int? pageNumber) : base(level, text, pageNumber)
    {
        if (parser == null)
            throw new ArgumentNullException("parser");

        this.parser = parser;
    }

    /// <summary>
    /// Extracts text from the area of the current TOC element.
    /// </summary>
    /// <returns>A stream of extracted text.</returns>
    public override TextReader ExtractText()
    {
        // The owning parser locates this item's area and extracts the text from it.
        return this.parser.InternalExtractTextInTocElement(this);
    }
}
