using System.Collections.Generic;
using System.Drawing;
using System.IO;
using DraneZo;
using DraneZo.Devices;
using DraneZo.Operators;
using Rectangle = DraneZo.Rectangle;

/// <summary>
/// Moves page images between bitmaps and PDF. The factor 4.15 converts pixels to points both ways,
/// so a 2480 px wide image gives a 597 pt page and renders back at about 2477 px.
/// </summary>
internal static class PdfConverter
{
    internal static Document CreatePdfFromBitmaps(IEnumerable<Bitmap> imageList)
    {
        var document = new Document();
        AssemblyProbe.Dispatch(document, true, StringResolver.Lookup(-1098460048));
        foreach (var img in imageList)
        {
            var page = document.Pages.Add();
            // The int cast drops the fraction, so the page can be up to a point narrower than the
            // exact scaled image.
            var pageWidth = (int)(img.Width / 4.15);
            var pageHeight = (int)(img.Height / 4.15);

            page.SetPageSize(pageWidth, pageHeight);
            using var imgStream = new MemoryStream();
            img.Save(imgStream, System.Drawing.Imaging.ImageFormat.Png);
            page.Resources.Images.Add(imgStream);

            var page_id = pageWidth;
            var image_id = pageHeight;

            page.Contents.Add(new GSave());

            var rectangle = new Rectangle(0, 0, page_id, image_id, true);
            // Stretches the unit image space over the whole page: scale by width and height,
            // translate to the lower-left corner.
            var matrix = new Matrix(new[]
            {
                rectangle.URX - rectangle.LLX, 0, 0,
                rectangle.URY - rectangle.LLY, rectangle.LLX, rectangle.LLY
            });
            page.Contents.Add(new ConcatenateMatrix(matrix));
            // Image collections are 1-based, so Count is the image just added.
            var ximage = page.Resources.Images[page.Resources.Images.Count];
            page.Contents.Add(new Do(ximage.Name));
            page.Contents.Add(new GRestore());
        }

        return document;
    }

    /// <summary>
    /// Pixels per PDF point from the Graphics DPI; at 96 DPI this is 96 / 72 ≈ 1.33. It does not
    /// depend on the image width.
    /// </summary>
    internal static float GetHorizontalScale(Bitmap _image, System.Drawing.Graphics _graphics)
    {
        float _DPI_X = _graphics.DpiX;
        float _inchWidth = _image.Width / _DPI_X;
        float _width_Bitmap_PDF_Point_Size = _inchWidth * 72;

        float _px_Per_Point = _image.Width / _width_Bitmap_PDF_Point_Size;
        return _px_Per_Point;
    }

    internal static float GetVerticalScale(Bitmap _image, System.Drawing.Graphics _graphics)
    {
        float _DPI_Y = _graphics.DpiY;
        float _inchWidth = _image.Height / _DPI_Y;
        float _width_Bitmap_PDF_Point_Size = _inchWidth * 72;

        float _px_Per_Point = _image.Height / _width_Bitmap_PDF_Point_Size;
        return _px_Per_Point;
    }

    /// <summary>
    /// Flips the top-left pixel origin to the bottom-left PDF origin and then scales. With
    /// pageHeight 1000, a Top of 100 and a Bottom of 200 give y from 800 to 900 before division.
    /// </summary>
    internal static Rectangle ToPdfRectangle(System.Drawing.Rectangle _rect, int pageHeight, float _PPI_X, float _PPI_Y)
    {
        double bl_x = _rect.X;
        double bl_y = pageHeight - _rect.Bottom;
        double ur_x = _rect.Right;
        double ur_y = pageHeight - _rect.Top;

        double l_n = bl_x / _PPI_X;
        double l_n2 = bl_y / _PPI_Y;
        double r_n = ur_x / _PPI_X;
        double r_n2 = ur_y / _PPI_Y;

        var rectangle = new Rectangle(l_n, l_n2, r_n, r_n2, true);
        return rectangle;
    }

    internal static Document CreatePdfFromBitmap(Bitmap imageList)
    {
        var document = new Document();

        AssemblyProbe.Dispatch(document, true, StringResolver.Lookup(-1098460048));
        var page = document.Pages.Add();
        var pageWidth = (int)(imageList.Width / 4.15);
        var pageHeight = (int)(imageList.Height / 4.15);

        page.SetPageSize(pageWidth, pageHeight);
        using (var imgStream = new MemoryStream())
        {
            imageList.Save(imgStream, System.Drawing.Imaging.ImageFormat.Png);
            page.Resources.Images.Add(imgStream);

            var page_id = pageWidth;
            var image_id = pageHeight;

            page.Contents.Add(new GSave());

            var rectangle = new Rectangle(0, 0, page_id, image_id, true);
            var matrix = new Matrix(new[]
            {
                rectangle.URX - rectangle.LLX, 0, 0,
                rectangle.URY - rectangle.LLY, rectangle.LLX, rectangle.LLY
            });
            page.Contents.Add(new ConcatenateMatrix(matrix));
            var ximage = page.Resources.Images[page.Resources.Images.Count];
            page.Contents.Add(new Do(ximage.Name));
            page.Contents.Add(new GRestore());
        }
        return document;
    }

    internal static MemoryStream RenderPdfToJpeg(string file)
    {
        using (var pdf_doc = new Document(file))
        {
            var outputImageStream = new MemoryStream();
            var resolution = new Resolution(300);
            // Renders only the first page, with the size taken from the document's PageInfo and not
            // from the page itself.
            var jpegDevice = new JpegDevice((int)(pdf_doc.PageInfo.Width * 4.15), (int)(pdf_doc.PageInfo.Height * 4.15), resolution);
            jpegDevice.Process(pdf_doc.Pages[1], outputImageStream);
            return outputImageStream;
        }
    }

    internal static Document LoadPdfDocument(MemoryStream file)
    {
        var pdf_doc = new Document(file);
        AssemblyProbe.Dispatch(pdf_doc, true, StringResolver.Lookup(-1098460048));
        return pdf_doc;
    }

    internal static MemoryStream RenderPageToPng(Document pdf_doc, Page page)
    {
        var pngDevice = new PngDevice((int)(pdf_doc.PageInfo.Width * 4.15), (int)(pdf_doc.PageInfo.Height * 4.15), new Resolution(300));
        var stream = new MemoryStream();
        pngDevice.Process(page, stream);
        // Rewinds so callers can read the PNG from the start.
        stream.Seek(0, System.IO.SeekOrigin.Begin);
        return stream;
    }

    /// <summary>
    /// Lazy: each page is rendered only when the caller moves to it, and every page uses the
    /// document-level size.
    /// </summary>
    internal static IEnumerable<MemoryStream> EnumeratePngPages(Document pdf_doc)
    {
        var pngDevice = new PngDevice((int)(pdf_doc.PageInfo.Width * 4.15), (int)(pdf_doc.PageInfo.Height * 4.15), new Resolution(300));
        foreach (var page in pdf_doc.Pages)
        {
            var stream = new MemoryStream();
            pngDevice.Process(page, stream);
            stream.Seek(0, System.IO.SeekOrigin.Begin);
            yield return stream;
        }
    }
}
