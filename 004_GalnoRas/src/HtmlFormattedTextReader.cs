/*
 * Treats each file name from a CHM reader as one page. When the base class advances to a page,
 * that page's stream is parsed as HTML and passed to OpenPage, with one shared resource handler
 * resolving linked resources.
 */
using GalnoRas.Parser.Options;

internal sealed class HtmlFormattedTextReader : PagedTextReader
{
    private StreamResourceHandler _resourceHandler;

    private ChmReader _chmReader;

    public HtmlFormattedTextReader(ChmReader chmReader, int? maxDocumentsToProcess, FormattedTextOptions options)
        : base(maxDocumentsToProcess, chmReader.GetFileNames(), options)
    {
        _chmReader = chmReader;
        _resourceHandler = new StreamResourceHandler(_chmReader);
    }

    protected override void Dispose(bool isDisposing)
    {
        _chmReader = null;
        _resourceHandler = null;
        base.Dispose(isDisposing);
    }

    protected override bool MoveToNextPage()
    {
        if (!base.MoveToNextPage())
        {
            return false;
        }

        // The base path is set before parsing so that relative references resolve against the
        // current page's directory.
        _resourceHandler.BasePath(string.Concat(System.IO.Path.GetDirectoryName(CurrentPageText()), "/"));
        using (DocumentTextReader reader = new DocumentTextReader(new ParserInput(_chmReader.OpenPath(CurrentPageText()), FileType.HTML), new ParserContext(null, null, null, _resourceHandler)))
        {
            OpenPage(reader);
        }

        return true;
    }
}
