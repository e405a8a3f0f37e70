/*
 * Writes the chosen diagram pages as PDF into a caller's stream, using the renderer from its page
 * loader and the configured default font.
 */
using Aspose.Diagram.Saving;

internal sealed class DiagramPdfSaver : ImageExporterBase
{
    private readonly VisioPageLoader pageLoader;

    private VisioPageLoader GetPageLoader()
    {
        return pageLoader;
    }

    protected internal override void SaveToPdf(int[] pageNumbers, System.IO.Stream outputStream)
    {
        // A renderer is requested from the loader on every call; this class keeps none of its own.
        VisioPageRenderer diagramContent = GetPageLoader().GetRenderer();
        diagramContent.SavePagesAsPdf(pageNumbers, CreatePdfSaveOptions(), outputStream);
    }

    private PdfSaveOptions CreatePdfSaveOptions()
    {
        var opts = new PdfSaveOptions();
        opts.DefaultFont = Settings.DefaultFontName;
        return opts;
    }
}
