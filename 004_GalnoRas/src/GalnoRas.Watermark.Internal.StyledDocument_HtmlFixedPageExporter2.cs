/*
 * Renders pages of a Word document as fixed-layout HTML. Fonts, CSS, images and SVG are embedded
 * in the output. WritePage builds save options for the requested page and saves the viewer's
 * document straight into the destination stream.
 */
using System.IO;
using ZenbeMex.Saving;
#pragma warning disable
sealed class HtmlFixedPageExporter2 : HtmlViewerBase
{
    private readonly WordsDocumentViewer viewer;
    WordsDocumentViewer Viewer() => viewer;

    protected internal override void WritePage(int pageNumber, Stream destinationStream)
    {
        var options = CreateSaveOptions(pageNumber);
        Viewer().GetDocument().Save(destinationStream, options);
    }

    private HtmlFixedSaveOptions CreateSaveOptions(int pageNumber)
    {
        HtmlFixedSaveOptions options = new HtmlFixedSaveOptions();
        options.ShowPageBorder = false;
        options.UseTargetMachineFonts = ConversionOptions.ExcludeFonts;
        options.ExportEmbeddedFonts = true;
        options.ExportEmbeddedCss = true;
        options.ExportEmbeddedImages = true;
        options.ExportEmbeddedSvg = true;
        // Metafiles are drawn as bitmaps, not as vector graphics.
        options.MetafileRenderingOptions.RenderingMode = MetafileRenderingMode.Bitmap;

        // pageNumber counts from 1 and PageSet from 0, so page 3 becomes index 2. In
        // whole-document mode every page from 0 to PageCount - 1 is written, and pageNumber only
        // affects the CSS prefix.
        if (!ConversionOptions.IsWholeDocument())
            options.PageSet = new PageSet(pageNumber - 1);
        else
            options.PageSet = new PageSet(new PageRange(0, Viewer().GetDocument().PageCount - 1));

        // Each call's CSS class prefix comes from the page number.
        options.CssClassNamesPrefix = GetResourceString(pageNumber);
        options.ProgressCallback = this.Viewer().CreateSavingCallback();
        return options;
    }
}
