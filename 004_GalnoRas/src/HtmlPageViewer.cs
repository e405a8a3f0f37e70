/*
 * Renders single pages of a loaded document to HTML. Each WritePage call builds a page set from
 * the view options, the document's page count and the requested page, then hands it to one
 * renderer that is shared across calls.
 */
using System.IO;
using GalnoRas.Viewer.Options;

/// <summary>
/// HTML document converter.
/// </summary>
internal sealed class HtmlPageViewer : HtmlPageRenderer2
{
    private readonly WordDocumentLoader documentInfo;
    private HtmlPageRenderer htmlConverter;

    private WordDocumentLoader DocumentInfo => documentInfo;
    /// <summary>
    /// Builds the renderer on the first call and reuses it for every later page.
    /// </summary>
    private HtmlPageRenderer GetConverter()
    {
        if (htmlConverter == null)
            htmlConverter = createHtmlConverter();
        return htmlConverter;
    }

    protected internal override void WritePage(int pageNumber, Stream pageStream)
    {
        ZenbeMex.Saving.PageSet pageSet = PageSetFactory.CreatePageSet(htmlOptions, DocumentInfo.GetDocument().PageCount, pageNumber);
        GetConverter().RenderPage(pageNumber, pageSet, pageStream);
    }

    private HtmlPageRenderer createHtmlConverter()
    {
        ZenbeMex.Document document = DocumentInfo.GetDocument();
        HtmlViewOptions viewOptions = htmlOptions;
        return new HtmlPageRenderer(document, viewOptions, StreamFactory(), resourceCatalog, resourceNameProvider, DocumentInfo.CreateSavingCallback());
    }
}
