/*
 * Builds a Word document from an image, with one A4 page in the given orientation for each frame
 * along the page dimension, such as each page of a multi-page image. Each frame is re-encoded in
 * the source's raw format and inserted, and the result is saved as Doc or Docx.
 */
using ZenbeMex;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using GalnoRas.Conversion.Options.Convert;
using GalnoRas.Conversion.FileTypes;

internal sealed class ImageToWordConverter
{
    private readonly LoadConverter loadConverter;
    private readonly QuavaLioptions quavaLioptions;

    public ImageToWordConverter(LoadConverter loadConverter, QuavaLioptions quavaLioptions)
    {
        this.loadConverter = loadConverter;
        this.quavaLioptions = quavaLioptions;
    }

    public void ConvertImagesToWord(Stream resultStream, Stream imageStream, Orientation orientation)
    {
        Document imagesDoc = LoaderFactory2.CreateWordDocument();
        DocumentBuilder documentBuilder = new DocumentBuilder(imagesDoc);
        documentBuilder.PageSetup.PaperSize = PaperSize.A4;
        documentBuilder.PageSetup.Orientation = orientation;

        // Load image from the stream.
        imageStream.Seek(0, SeekOrigin.Begin);
        using (Bitmap image = LoaderFactory2.LoadBitmap(imageStream))
        // Insert each frame of the source image into the document.
        {
            // A single-frame image gives a count of 1 and a one-page document.
            int pageQuantity = image.GetFrameCount(FrameDimension.Page);
            for (int pageIndex = 0; pageIndex < pageQuantity; pageIndex++)
            {
                // A section break goes before every frame except the first, so each frame starts a
                // new page and no empty page is left at the end.
                if (pageIndex != 0)
                {
                    documentBuilder.InsertBreak(BreakType.SectionBreakNewPage);
                }
                // The active frame must be selected before Save, or every iteration would save the
                // same frame.
                image.SelectActiveFrame(FrameDimension.Page, pageIndex);
                using (MemoryStream strImg = new MemoryStream())
                {
                    image.Save(strImg, image.RawFormat);
                    documentBuilder.InsertImage(strImg.ToArray());
                }
            }

            // Save as .doc or .docx format
            SaveFormat saveFormat = (GalnoRas.Conversion.Contracts.Enumeration)quavaLioptions.Format == WordProcessingFileType.Doc ? SaveFormat.Doc : SaveFormat.Docx;

            imagesDoc.Save(resultStream, saveFormat);
        }
    }
}
