/*
 * Converts loaded images into PDF output. WriteOutput sends Cdr, Cmx, Ico, Webp and Eps sources to
 * SaveVectorAsPdf, re-encodes raster images with alpha into memory before placing them, and passes
 * the rest to the source-based SaveAsPdf overload. WriteOutputPage serves multi-page TIFF one
 * frame at a time. The stream-based SaveAsPdf builds a one-page PDF sized to the bitmap with zero
 * margins, so the image fills the page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using SelneNo;
using SelneNo.FileFormats.Png;
using SelneNo.FileFormats.Tiff;
using SelneNo.ImageOptions;
using GalnoRas.Conversion.FileTypes;
using PdfColor = DraneZo.Color;
using PdfDocument = DraneZo.Document;
using PdfImage = DraneZo.Image;
using PdfPage = DraneZo.Page;
using PdfRectangle = DraneZo.Rectangle;

internal sealed partial class ImageToPdfSaver : ConversionJob
{
    /// <summary>
    /// Every type loadable by the four loaders is paired with PDF as its only target.
    /// </summary>
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = PairFileTypes(
        ImageConverter4.CanLoad.Concat(EpsLoader.CanLoad).Concat(HeicLoadHandler.CanLoad).Concat(IcoFileLoader.CanLoad),
        new FileType[] { PdfFileType.Pdf });

    protected override void WriteOutput(IConvertibleDocument document, Stream output, CancellationToken cancellationToken = default(CancellationToken))
    {
        ImageFrameSource source = (ImageFrameSource)document;
        FileType fileType = document.FileType();
        // This check runs first, so an Ico or Webp with alpha never reaches the alpha branch
        // below.
        if (fileType == ImageFileType.Cdr
            || fileType == ImageFileType.Cmx
            || fileType == ImageFileType.Ico
            || fileType == ImageFileType.Webp
            || fileType == PageDescriptionLanguageFileType.Eps)
        {
            SaveVectorAsPdf(source, output);
            return;
        }

        // The as cast yields null for non-raster images, which then take the source overload.
        RasterImage image = source.GetImage() as RasterImage;
        if (image != null && image.HasAlpha)
        {
            // The using keeps the memory stream open until SaveAsPdf returns, because the PDF
            // image and bitmap read from it there.
            using (Stream imageStream = new MemoryStream())
            {
                image.Save(imageStream);
                SaveAsPdf(output, imageStream);
            }
        }
        else
        {
            SaveAsPdf(source, output);
        }
    }

    protected override void WriteOutputPage(IConvertibleDocument document, Stream output, int pageNumber, CancellationToken cancellationToken = default(CancellationToken))
    {
        if (!object.Equals(document.FileType(), ImageFileType.Tiff) && !object.Equals(document.FileType(), ImageFileType.Tif))
        {
            throw new NotSupportedException("Saving by page is only supported when converting multi page Tiff");
        }

        // pageNumber is 1-based: page 1 maps to Frames[0]; 0 or a number past the frame count
        // fails on the index.
        TiffFrame frame = ((TiffImage)((ImageFrameSource)document).GetImage()).Frames[pageNumber - 1];
        using (Stream frameStream = new MemoryStream())
        {
            // TruecolorWithAlpha keeps the frame's transparency in the PNG handed to the PDF.
            frame.Save(frameStream, new PngOptions { ColorType = PngColorType.TruecolorWithAlpha });
            SaveAsPdf(output, frameStream);
        }
    }

    private static void SaveAsPdf(Stream output, Stream image)
    {
        using (PdfDocument pdf = LoaderFactory2.CreatePdfDocument())
        {
            using (PdfPage page = pdf.Pages.Add())
            {
                page.Background = PdfColor.Transparent;
                PdfImage pdfImage = new PdfImage();
                // The caller has just written this stream, leaving its position at the end;
                // rewinding lets reading start at byte 0.
                image.Seek(0L, SeekOrigin.Begin);
                pdfImage.ImageStream = image;
                page.Paragraphs.Add(pdfImage);
                using (System.Drawing.Bitmap bitmap = LoaderFactory2.LoadBitmap(image))
                {
                    // An 800 by 600 pixel image gives an 800 by 600 page and crop box with all
                    // margins zero.
                    page.PageInfo.Width = bitmap.Width;
                    page.PageInfo.Height = bitmap.Height;
                    page.PageInfo.Margin.Bottom = 0d;
                    page.PageInfo.Margin.Top = 0d;
                    page.PageInfo.Margin.Left = 0d;
                    page.PageInfo.Margin.Right = 0d;
                    page.CropBox = new PdfRectangle(0d, 0d, bitmap.Width, bitmap.Height, true);
                }
                // Saving inside both using blocks keeps the page and the image stream available
                // while the PDF is written.
                pdf.Save(output);
            }
        }
    }
}
