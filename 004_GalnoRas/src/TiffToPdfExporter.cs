/*
 * Converts selected TIFF frames into a PDF written to the caller's stream. Each requested page
 * number picks a frame, which is encoded into its own memory stream and placed on a new PDF page
 * at the frame's width and height. The document is saved once after all pages are added. The
 * document and the image streams are disposed in the finally block, even when a step fails.
 */
using System.Collections.Generic;
using System.IO;
using SelneNo.FileFormats.Tiff;
using SelneNo.ImageOptions;
using DraneZo;

internal sealed class TiffToPdfExporter : ImageExporterBase
{
    private readonly TiffPageSource pageSource;

    private TiffPageSource GetPageSource()
    {
        return this.pageSource;
    }

    protected internal override void Export(int[] convertPages, Stream stream)
    {
        int convertedPages = 0;
        // The image streams stay open in this list until the finally block, after the document has
        // been saved.
        List<MemoryStream> imageStreams = new List<MemoryStream>();
        Document pdfDocument = PdfViewHandler.CreateDocument();
        try
        {
            while (convertedPages < convertPages.Length)
            {
                int pageNumber = convertPages[convertedPages];
                // Page numbers are 1-based, so page 1 reads Frames[0].
                TiffFrame frame = GetPageSource().GetDocument().Frames[pageNumber - 1];
                MemoryStream imageStream = new MemoryStream();
                imageStreams.Add(imageStream);

                // Transfer image page to memory stream
                SaveFrameToPngMemoryStream(frame, imageStream);

                // Add a page to the destination file
                Page page = pdfDocument.Pages.Add();

                // Insert image to PDF page 
                PdfViewHandler.AddImagePage(page, imageStream, frame.Width, frame.Height, false);

                convertedPages++;
            }

            PdfSaveOptions options = new PdfSaveOptions();
            // The default font is replaced only when a non-empty name is configured.
            if (!string.IsNullOrEmpty(FontSettings2.DefaultFontName))
            {
                options.DefaultFontName = FontSettings2.DefaultFontName;
            }

            pdfDocument.Save(stream, options);

        }
        finally
        {
            pdfDocument?.Dispose();

            foreach (MemoryStream imageStream in imageStreams)
            {
                imageStream.Dispose();
            }
        }
    }

    void SaveFrameToPngMemoryStream(TiffFrame frame, MemoryStream outputStream)
    {
        // The frame is encoded with JpegOptions, whatever the method name says.
        JpegOptions createOptions = new JpegOptions();
        frame.Save(outputStream, createOptions);

        // The stream is rewound so the PDF page reads the image from its first byte.
        outputStream.Position = 0;
    }
}
