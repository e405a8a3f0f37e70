using System;
using System.Diagnostics;
using System.IO;
using GalnoRas.Parser.Options;

/// <summary>
/// Represents HTML document
/// </summary>
internal sealed class HtmlFormattedTextExtractor : PagedTextReader
{
    #region Infrastructure

    /// <summary>
    /// Internal access to document reader instance
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private EpubDocument reader;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private StreamResourceHandler resourceHandler;

    #endregion


    #region Constructor, Destructor and InternalDispose

    /// <summary>
    /// Initializes a new instance of the <see cref="HtmlFormattedTextExtractor"/> class
    /// </summary>
    /// <param name="reader">Document reader instance</param>
    public HtmlFormattedTextExtractor(EpubDocument reader, PageModel type, int? maxPages, FormattedTextOptions options)
        : base(maxPages, type.GetValue(), options)
    {
        this.reader = reader;
        this.resourceHandler = new StreamResourceHandler(reader);
    }

    /// <summary>
    /// When overridden in a derived class, releases managed resources.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // Only drops the references. The reader itself is not disposed here.
        this.reader = null;
        this.resourceHandler = null;
        base.Dispose(disposing);
    }

    #endregion


    #region Internal Methods

    /// <summary>
    /// Loads a HTML document from the specified Uri
    /// </summary>
    /// <returns>True if the file is loaded successfully</returns>
    protected override bool MoveToNextPage()
    {
        if (!base.MoveToNextPage())
        {
            return false;
        }

        // get directory name from URL to store local files for the parser
        this.resourceHandler.BasePath(Path.GetDirectoryName(CurrentPageText()));
        // if directory name is not empty add '/' symbol to the end of name to create full url address
        if (!string.IsNullOrEmpty(this.resourceHandler.BasePath()))
        {
            this.resourceHandler.BasePath(this.resourceHandler.BasePath() + "/");
        }

        // The current page text is used as the page's file path inside the book.
        var source = new ParserInput(this.reader.OpenFile(CurrentPageText()), FileType.HTML);
        var context = new ParserContext(null, null, null, this.resourceHandler);
        // The page reader is disposed as soon as OpenPage returns, so OpenPage must take
        // everything it needs before returning.
        using (var document = new DocumentTextReader(source, context))
        {
            this.OpenPage(document);
        }

        return true;
    }

    #endregion
}
