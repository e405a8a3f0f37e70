/*
 * Renders chosen pages of a cached multipage raster image into a PDF. Each requested page is saved
 * as JPEG into its own memory stream and added as an image page to a new document. The document is
 * then saved to the output stream, with the configured default font name applied when one is set.
 */
using System.Collections.Generic;
using SelneNo;
using System.IO;
using SelneNo.ImageOptions;
using DraneZo;

internal sealed class ImagePdfConverter : ImageExporterBase
{
    private readonly ApngPageLoader _loader;

    private ApngPageLoader GetLoader()
    {
        return _loader;
    }

    protected internal override void WritePagesToPdf(int[] pageNumbers, Stream output)
    {
        // The JPEG streams are kept in this list instead of being disposed page by page. They stay
        // open through document.Save and the document's disposal, and are disposed together only
        // after that.
        List<MemoryStream> list = new List<MemoryStream>();
        using (Document document = PdfViewHandler.CreateDocument())
        {
            int[] pages = pageNumbers;
            for (int i = 0; i < pages.Length; i++)
            {
                int pageNumber = pages[i];
                // Page numbers are 1-based. Number n maps to index n - 1, so page 1 is Pages[0].
                SelneNo.Image pageImage = ((RasterCachedMultipageImage)GetLoader().GetDocument()).Pages[pageNumber - 1];
                MemoryStream memoryStream = new MemoryStream();
                list.Add(memoryStream);
                SaveAsJpeg(pageImage, memoryStream);
                PdfViewHandler.AddImagePage(document.Pages.Add(), memoryStream, pageImage.Width, pageImage.Height, false);
            }

            PdfSaveOptions pdfSaveOptions = new PdfSaveOptions();
            // The default font is passed to the save options only when a name is configured.
            // Otherwise PdfSaveOptions keeps its own default.
            if (!string.IsNullOrEmpty(FontSettings2.DefaultFontName))
            {
                pdfSaveOptions.DefaultFontName = FontSettings2.DefaultFontName;
            }

            document.Save(output, pdfSaveOptions);
        }

        foreach (MemoryStream item in list)
        {
            item.Dispose();
        }
    }

    private void SaveAsJpeg(SelneNo.Image image, MemoryStream target)
    {
        JpegOptions options = new JpegOptions();
        image.Save(target, options);
        // Rewinds the stream so the next reader starts at the first JPEG byte, not at the end
        // where Save left it.
        target.Position = 0L;
    }
}
