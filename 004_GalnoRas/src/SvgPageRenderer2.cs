/*
 * Renders one page of the loader's document to SVG in a memory stream. The save options restrict
 * output to a page set built from the view options, the page count and the requested number.
 * Element ids are page-suffixed.
 */
using System.IO;
using ZenbeMex.Saving;
using GalnoRas.Viewer.Options;

internal sealed class SvgPageRenderer2 : SvgPageRenderer
{
    private readonly WordDocumentLoader documentLoader;

    protected override bool UsePageSuffixedIds()
    {
        return true;
    }

    private WordDocumentLoader GetDocumentLoader()
    {
        return documentLoader;
    }

    protected override Stream OpenPageStream(int pageNumber)
    {
        var stream = new MemoryStream();
        SvgSaveOptions saveOptions = CreateSaveOptions(pageNumber);
        // The whole document is passed to Save, but PageSet limits output to the chosen page.
        GetDocumentLoader().GetDocument().Save(stream, saveOptions);
        return stream;
    }

    private SvgSaveOptions CreateSaveOptions(int pageNumber)
    {
        var saveOptions = new SvgSaveOptions { FitToViewPort = false };
        saveOptions.OptimizeOutput = true;
        saveOptions.ExportEmbeddedImages = true;
        saveOptions.ShowPageBorder = false;
        saveOptions.UseHighQualityRendering = true;
        // Metafiles are rasterized as bitmaps, and embedded images are written into the SVG
        // itself.
        saveOptions.MetafileRenderingOptions.RenderingMode = MetafileRenderingMode.Bitmap;

        HtmlViewOptions viewOptions = ViewOptions;
        int pageCount = GetDocumentLoader().GetDocument().PageCount;
        saveOptions.PageSet = PageSetFactory.CreatePageSet(viewOptions, pageCount, pageNumber);
        return saveOptions;
    }
}
