/*
 * Renders one page of the loader's document to a fixed-layout HTML stream. WritePage builds the
 * save options for the requested page index, then saves the loader's whole document object with
 * them, so the page set chosen in CreateSaveOptions decides what lands in pageStream.
 */
using ZenbeMex.Saving;
using System.IO;

internal sealed class HtmlFixedPageExporter : HtmlViewerBase
{
    private readonly WordDocumentLoader loader;

    private WordDocumentLoader GetLoader()
    {
        return loader;
    }

    protected internal override void WritePage(int pageIndex, Stream pageStream)
    {
        var saveOptions = CreateSaveOptions(pageIndex);
        GetLoader().GetDocument().Save(pageStream, saveOptions);
    }

    private HtmlFixedSaveOptions CreateSaveOptions(int pageIndex)
    {
        var save = new HtmlFixedSaveOptions
        {
            ShowPageBorder = false
        };
        save.UseTargetMachineFonts = ConversionOptions.ExcludeFonts;
        save.ExportEmbeddedFonts = true;
        save.ExportEmbeddedCss = true;
        save.ExportEmbeddedImages = true;
        save.ExportEmbeddedSvg = true;
        save.MetafileRenderingOptions.RenderingMode = MetafileRenderingMode.Bitmap;
        save.CssClassNamesPrefix = GetResourceString(pageIndex);
        // PageSetFactory receives the conversion options, the document's total page count (read
        // again on each call) and this index, and picks which pages this Save call writes.
        save.PageSet = PageSetFactory.CreatePageSet(ConversionOptions, GetLoader().GetDocument().PageCount, pageIndex);
        save.ProgressCallback = GetLoader().CreateSavingCallback();
        return save;
    }
}
