/// <summary>
/// Renders chosen pages of a CAD document into one PDF: one set of PDF options is built for all
/// requested pages, then each page is converted, saved to an in-memory PDF, reopened, and its pages
/// are appended to a combined document that is finally saved to the caller's stream.
/// </summary>
internal sealed class CadPdfRenderer : ImageExporterBase
{
    private readonly ViewerCadDocument cadDocument;

    private ViewerCadDocument GetCadDocument() {
        return this.cadDocument;
    }

    protected internal override void RenderToPdf(int[] pageIndexes, 
        System.IO.Stream pdfStream)
    {
        ZenviNor.ImageOptions.PdfOptions pdfOptions = CreatePdfOptions(pageIndexes);

        using var whole = PdfDocumentLoader2.CreateDocument2(true, string.Empty);
        foreach (var valos in pageIndexes)
        {
            if (GetCadDocument().GetRenderMode() == RenderState.Tiled)
                GetCadDocument().RenderTile(valos);
            // Cancellation is rethrown as is; any other failure is replaced by a viewer exception
            // that names the page index.
            try
            {
                GetCadDocument().RunConversion();
                using System.IO.MemoryStream stream = new System.IO.MemoryStream();
                GetCadDocument().GetDocument().Save(stream, pdfOptions);
                // Rewinds the buffer so the PDF is read back from its first byte.
                stream.Position = 0L;
                using var portion = PdfDocumentLoader2.OpenDocument(stream, true, string.Empty);
                whole.Pages.Add(portion.Pages);
            }
            catch (System.OperationCanceledException)
            {
                throw;
            }
            catch
            {
                throw new GalnoRas.Viewer.Exceptions.GalnoRasViewerException(
                    string.Format("Failed to render a page #{0} of a CAD document into PDF.", valos));
            }
        }
        whole.Save(pdfStream, DraneZo.SaveFormat.Pdf);
    }

    /// <summary>
    /// Applies each requested page to one shared rasterization options object. Layouts are cleared
    /// when layouts are to be rendered without a named layout or more than one page is asked for,
    /// but only if no tiles are set.
    /// </summary>
    private ZenviNor.ImageOptions.PdfOptions CreatePdfOptions(int[] pageIndexes)
    {
        var pdfOptions = new ZenviNor.ImageOptions.PdfOptions();
        pdfOptions.VectorRasterizationOptions = GetCadDocument().CreateRasterizationOptions();

        foreach (var valos in pageIndexes)
            // Supplement page#valos.
            GetCadDocument().ApplyPageOptions((ZenviNor.ImageOptions.CadRasterizationOptions)pdfOptions.VectorRasterizationOptions, valos);

        bool shouldRenderLayouts = FontSettings2.CadOptions.RenderLayouts
            && string.IsNullOrEmpty(FontSettings2.CadOptions.LayoutName);
        bool needRenderTiles = FontSettings2.CadOptions.Tiles.Count > 0;
        if (shouldRenderLayouts || pageIndexes.Length > 1)
        { 
            if (!needRenderTiles)
                ((ZenviNor.ImageOptions.CadRasterizationOptions)pdfOptions.VectorRasterizationOptions).Layouts = null;
        }
        pdfOptions.Pc3File = FontSettings2.CadOptions.Pc3File;
        return pdfOptions;
    }
}
