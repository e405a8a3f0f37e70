using System;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.ImageOptions;

/// <summary>Exporter for PDF document format</summary>
internal sealed class PdfImageExporter : SelneNo.IImageExporter
{
    /// <summary>Initializes a new instance of the <see cref="PdfImageExporter"/> class. </summary>
    public PdfImageExporter()
    {
    }

    /// <summary>Save multipage objects organized as many pages of Pdf document</summary>
    /// <param name="refStream">Output stream with converted multipaged document</param>
    /// <param name="loadedImage">Multipage object</param>
    /// <param name="options">Pdf format save options</param>
    /// <param name="bounds">Bounds to export</param>
    private static void ExportPages(Stream refStream, IPageRenderable loadedImage, PdfOptions options, Rectangle bounds)
    {
        VectorRasterizationOptions optss = options.VectorRasterizationOptions;

        ImageExportSettings settings = PdfOptionsConverter.GetCoreOptions(options);
        PdfWriter writer = new PdfWriter(refStream, settings);
        OdImage arrOdImage = loadedImage as OdImage;
        // create pdf pages
        if (arrOdImage != null)
        {
            foreach (Image page in arrOdImage.Pages)
            {
                page.uqd(arrOdImage.doce());
                DrawPage((IPageRenderable)page, optss, writer, bounds);
            }
        }
        else
        {
            DrawPage(loadedImage, optss, writer, bounds);
        }

        // set PDF info
        writer.bqde().cosr().axwh("SelneNo for .NET");
        writer.bqde().cosr().axwv(DateTime.Now);
        writer.bqde().cosr().axvz("SelneNo");
        writer.bqde().cosr().axwd(options.PdfDocumentInfo.Author);
        writer.bqde().cosr().axwj(options.PdfDocumentInfo.Keywords);
        writer.bqde().cosr().axwf(options.PdfDocumentInfo.Subject);
        writer.bqde().cosr().axwb(options.PdfDocumentInfo.Title);

        writer.bqcy();
    }

    private static void DrawPage(IPageRenderable imageRef, VectorRasterizationOptions options, PdfWriter writer, Rectangle bounds)
    {
        Aspose.Rendering.GarmenixPage arrPage = new OdPageRasterizer(imageRef, ExportMode.Pdf).CreatePage(options, bounds, ((VectorImage)imageRef).dpjf());
        if (arrPage != null)
        {
            writer.bqcv(arrPage);
        }
    }

    /// <summary>Exports byte array to specified stream using options and part of multipage object provided. </summary>
    /// <param name="image">Source multipage object</param>
    /// <param name="stream">Destination stream</param>
    /// <param name="options">Export options</param>
    public void Export(Image image, Stream stream, ImageOptionsBase options)
    {
        Export(image, stream, options, Rectangle.Empty);
    }

    /// <summary>Exports part of multipage object to specified stream using options provided. </summary>
    /// <param name="image">Source multipage object</param>
    /// <param name="stream">Destination stream</param>
    /// <param name="options">Export options</param>
    /// <param name="bounds">Bounds to export</param>
    public void Export(Image image, Stream stream, ImageOptionsBase options, Rectangle bounds)
    {
        IPageRenderable arrImg = image as IPageRenderable;
        if (arrImg == null)
        {
            throw new ArgumentException(StringTable.GetString(1522706292));
        }

        PdfOptions arrOptions = options as PdfOptions;
        if (arrOptions == null)
        {
            throw new NotSupportedException(StringTable.GetString(1522706260) + typeof(PdfOptions).Name + StringTable.GetString(1522706242));
        }

        ExportPages(stream, arrImg, arrOptions, bounds);
    }
}
