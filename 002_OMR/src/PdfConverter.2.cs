using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using DraneZo;
using DraneZo.Devices;
using Document = DraneZo.Document;
using Page = DraneZo.Page;
using Rectangle = DraneZo.Rectangle;

internal static class PdfConverter
{

    /// <summary>
    /// Each bitmap becomes one page sized to its pixels divided by 4.15, so 2480×3508 px gives
    /// 597×845. Empty input gives a document with no pages.
    /// </summary>
    internal static Document BitmapsToPdf(IEnumerable<Bitmap> inputBitmaps)
    {
        Document document = new Document();
        Page page;
        foreach (Bitmap bitmap in inputBitmaps)
        {
            page = document.Pages.Add();
            // The cast truncates toward zero.
            int pageWidth = (int)(bitmap.Width / 4.15);
            int pageHeight = (int)(bitmap.Height / 4.15);
            page.SetPageSize(pageWidth, pageHeight);
            // Add image to the image collection of the Xobject of Page resources  
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                // Encoded as PNG before being added, so no lossy step happens here.
                page.Resources.Images.Add(stream);

                // Image dimensions  
                int width = pageWidth;
                int height = pageHeight;

                // Using GSave operator: this operator saves the graphics state  
                page.Contents.Add(new DraneZo.Operators.GSave());

                // Create Rectangle and Matrix object  
                Rectangle rectangle = new Rectangle(0, 0, width, height);
                // PDF draws an image into the unit square; this matrix [w 0 0 h x y] stretches it
                // over the whole page, e.g. [597 0 0 845 0 0].
                Matrix matrix = new Matrix(new double[] { rectangle.URX - rectangle.LLX, 0, 0, rectangle.URY - rectangle.LLY, rectangle.LLX, rectangle.LLY });

                // Using ConcatenateMatrix (concatenate matrix) operator: defines how image must be placed  
                page.Contents.Add(new DraneZo.Operators.ConcatenateMatrix(matrix));

                // DraneZo collections are 1-based, so index Count is the image just added.
                XImage ximage = page.Resources.Images[page.Resources.Images.Count];

                // Using Do operator: this operator draws image  
                page.Contents.Add(new DraneZo.Operators.Do(ximage.Name));

                // Using GRestore operator: this operator restores graphics state  
                page.Contents.Add(new DraneZo.Operators.GRestore());
            }
        }
        PdfDocumentUtil.Configure(document, true, ErrorMessages.GetString(-88421410));
        return document;

    }
    /// <summary>
    /// Single-bitmap form of BitmapsToPdf with the same page sizing.
    /// </summary>
    internal static Document BitmapToPdf(Bitmap inputBitmap)
    {
        Document document = new Document();
        Page page = document.Pages.Add();
        int pageWidth = (int)(inputBitmap.Width / 4.15);
        int pageHeight = (int)(inputBitmap.Height / 4.15);
        page.SetPageSize(pageWidth, pageHeight);
        // Add image to the image collection of the Xobject of Page resources  
        using (MemoryStream stream = new MemoryStream())
        {
            inputBitmap.Save(stream, ImageFormat.Png);
            page.Resources.Images.Add(stream);

            // Image dimensions  
            int width = pageWidth;
            int height = pageHeight;

            // Using GSave operator: this operator saves the graphics state  
            page.Contents.Add(new DraneZo.Operators.GSave());

            // Create Rectangle and Matrix object  
            Rectangle rectangle = new Rectangle(0, 0, width, height);
            Matrix matrix = new Matrix(new double[] { rectangle.URX - rectangle.LLX, 0, 0, rectangle.URY - rectangle.LLY, rectangle.LLX, rectangle.LLY });

            // Using ConcatenateMatrix (concatenate matrix) operator: defines how image must be placed  
            page.Contents.Add(new DraneZo.Operators.ConcatenateMatrix(matrix));

            XImage ximage = page.Resources.Images[page.Resources.Images.Count];

            // Using Do operator: this operator draws image  
            page.Contents.Add(new DraneZo.Operators.Do(ximage.Name));

            // Using GRestore operator: this operator restores graphics state  
            page.Contents.Add(new DraneZo.Operators.GRestore());
        }
        PdfDocumentUtil.Configure(document, true, ErrorMessages.GetString(-88421410));
        return document;

    }
    internal static MemoryStream RenderFirstPageToJpeg(string pdfPath)
    {
        using (Document pdfDocument = new Document(pdfPath))
        {
            MemoryStream stream = new MemoryStream();
            Resolution res = new Resolution(300);
            // Multiplies by 4.15 to undo the page sizing, so a 597-point width renders 2477 px wide.
            // Pages[1] is the first page.
            JpegDevice jpgDevice = new JpegDevice((int)(pdfDocument.PageInfo.Width * 4.15), (int)(pdfDocument.PageInfo.Height * 4.15), res);
            jpgDevice.Process(pdfDocument.Pages[1], stream);
            return stream;
        }
    }
    /// <summary>
    /// Iterator: the document opens only when enumeration starts, so pdfMemoryStream must stay open
    /// until then. Each page gets its own stream.
    /// </summary>
    internal static IEnumerable<MemoryStream> RenderPagesToPng(MemoryStream pdfMemoryStream)
    {
        Document pdfDocument = new Document(pdfMemoryStream);
        PdfDocumentUtil.Configure(pdfDocument, true, ErrorMessages.GetString(-88421410));
        // One device sized from the document's PageInfo renders every page at the same pixel size.
        var pngDevice = new PngDevice((int)(pdfDocument.PageInfo.Width * 4.15), (int)(pdfDocument.PageInfo.Height * 4.15), new Resolution(300));
        foreach (var page in pdfDocument.Pages)
        {
            var stream = new MemoryStream();
            pngDevice.Process(page, stream);
            // Rewound so the caller reads the PNG from the start.
            stream.Seek(0, SeekOrigin.Begin);
            yield return stream;
        }

    }
}
