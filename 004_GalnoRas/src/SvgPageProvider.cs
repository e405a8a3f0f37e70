/*
 * Renders one page of the viewer's document to SVG in a fresh memory stream each time a page
 * stream is requested.
 */
using System.IO;
using ZenbeMex.Saving;

internal sealed class SvgPageProvider : SvgPageRenderer
{
    private readonly WordsDocumentViewer viewer;

    protected override bool UsePageSuffixedIds()
    {
        return false;
    }

    private WordsDocumentViewer GetViewer()
    {
        var result = viewer;
        return result;
    }

    protected override Stream OpenPageStream(int a)
    {
        var stream = new MemoryStream();
        var options = this.CreateSaveOptions(a);
        this.GetViewer().GetDocument().Save(stream, options);
        return stream;
    }

    private SvgSaveOptions CreateSaveOptions(int pageNumber)
    {
        var options = new SvgSaveOptions();
        options.FitToViewPort = false;
        options.OptimizeOutput = true;
        options.ExportEmbeddedImages = true;
        options.ShowPageBorder = false;
        options.UseHighQualityRendering = true;
        // Metafiles are drawn as bitmaps rather than as vector content.
        options.MetafileRenderingOptions.RenderingMode = MetafileRenderingMode.Bitmap;
        // Page numbers here start at 1 while PageSet takes a zero-based index, so page 3 selects
        // index 2.
        options.PageSet = new PageSet(pageNumber - 1);
        return options;
    }
}
