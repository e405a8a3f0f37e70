/*
 * Converts selected TIFF frames into a PDF with one image page per frame. Each 1-based page number
 * selects frame number minus one. That frame is saved as JPEG into its own memory stream and
 * placed on a new page sized to the frame. The streams are disposed in finally, only after the
 * document has been saved or has failed.
 */
using System.Collections.Generic;
using System.IO;
using SelneNo.FileFormats.Tiff;
using SelneNo.ImageOptions;
using DraneZo;
using GalnoRas.Viewer.Interfaces;

internal sealed class TiffToPdfConverter : PdfViewRenderer
{
    private readonly TiffPageSource tiffSource;

    private TiffPageSource GetSource()
    {
        return this.tiffSource;
    }

    protected internal override void RenderPages(int[] pageNumbers, Stream output)
    {
        List<MemoryStream> list = new List<MemoryStream>();
        try
        {
            using (Document document = PdfViewHandler.CreateEmptyDocument())
            {
                foreach (int num in pageNumbers)
                {
                    // Page numbers are 1-based, so {1, 3} uses frames 0 and 2; a 0 or a number
                    // past the frame count throws from the array index.
                    TiffFrame tiffFrame = this.GetSource().Payload().Frames[num - 1];
                    MemoryStream memoryStream = new MemoryStream();
                    list.Add(memoryStream);
                    this.SaveFrameAsJpeg(tiffFrame, memoryStream);
                    PdfViewHandler.AddImageToPage(document.Pages.Add(), memoryStream, tiffFrame.Width, tiffFrame.Height, false);
                }
                PdfSaveOptions pdfSaveOptions = new PdfSaveOptions();
                // An empty default font name leaves the save options' own default in place.
                if (!string.IsNullOrEmpty(pdfOptions.DefaultFontName))
                {
                    pdfSaveOptions.DefaultFontName = pdfOptions.DefaultFontName;
                }
                document.Save(output, pdfSaveOptions);
            }
        }
        finally
        {
            foreach (MemoryStream memoryStream2 in list)
            {
                memoryStream2.Dispose();
            }
        }
    }

    private void SaveFrameAsJpeg(TiffFrame frame, MemoryStream output)
    {
        JpegOptions options = new JpegOptions();
        frame.Save(output, options);
        // The stream is rewound so AddImageToPage reads the JPEG from its first byte.
        output.Position = 0L;
    }
}
