using System;
using System.IO;
using Aspose.PSD;
using Aspose.PSD.ImageOptions;
using Aspose.Rendering;

/// <summary>
/// The PDF exporter
/// </summary>
internal sealed class PdfImageExporter : IImageExporter
{
    public PdfImageExporter()
    {
    }

    /// <summary>
    /// Exports specified image object to a stream
    /// </summary>
    /// <param name="image">The image instance.</param>
    /// <param name="stream">The destination stream.</param>
    /// <param name="options">The export options.</param>
    public void Export(Image image, Stream stream, ImageOptionsBase options)
    {
        // Only raster images with PdfOptions are exported. Anything else throws before the stream
        // is touched.
        if (!(image is RasterImage))
        {
            throw new ArgumentException(StringTable.DecodeString(2109635454));
        }

        PdfOptions localOptions = options as PdfOptions;
        if (localOptions == null)
        {
            throw new NotSupportedException(StringTable.DecodeString(2109496180) +
                typeof(PdfOptions).Name + StringTable.DecodeString(2109496174));
        }

        ExportImage(stream, (RasterImage)image, localOptions);
    }

    /// <summary>
    /// Exports specified image object to a stream
    /// </summary>
    /// <param name="image">The image instance.</param>
    /// <param name="stream">The destination stream.</param>
    /// <param name="options">The export options.</param>
    /// <param name="source">Source rectangle for cropping image during tiled export</param>
    public void Export(Image image, Stream stream, ImageOptionsBase options, Rectangle source)
    {
        Export(image, stream, options);
    }

    /// <summary>
    /// Exports the image to a stream.
    /// </summary>
    /// <param name="stream">The stream to export to.</param>
    /// <param name="raster">The raster image to export.</param>
    /// <param name="options">The pdf-specific export options.</param>
    private void ExportImage(Stream stream, RasterImage raster, PdfOptions options)
    {
        // Document info is set after the page is visited and before FinishOutput. Keep these steps
        // in that order.
        IExportOptions saveOptions = PdfOptionsConverter.ToCoreSettings(options);
        RenderVisitor visitor = new RenderVisitor(stream, saveOptions);
        visitor.VisitNode(CreatePage(raster, options));
        visitor.Output().GetDocumentInfo().SetProducer(StringTable.DecodeString(2109495941));
        // The creation date is the local time of export.
        visitor.Output().GetDocumentInfo().SetCreationDate(DateTime.Now);
        visitor.Output().GetDocumentInfo().SetCreator(StringTable.DecodeString(2109495999));
        visitor.Output().GetDocumentInfo().SetAuthor(options.PdfDocumentInfo.Author);
        visitor.Output().GetDocumentInfo().SetKeywords(options.PdfDocumentInfo.Keywords);
        visitor.Output().GetDocumentInfo().SetSubject(options.PdfDocumentInfo.Subject);
        visitor.Output().GetDocumentInfo().SetTitle(options.PdfDocumentInfo.Title);
        visitor.FinishOutput();
    }

    /// <summary>
    /// Creates garmenix page from image
    /// </summary>
    private GarmenixPage CreatePage(RasterImage raster, PdfOptions options)
    {
        // An explicit page size wins. Otherwise the pixel size is converted from the raster
        // resolution to ResolutionSettings, or to the raster's own resolution when those are null.
        SizeF size = (SizeF)raster.Size;
        if (options != null && options.PageSize != SizeF.Empty)
        {
            size = options.PageSize;
        }
        else
        {
            if (options != null && options.PageSize == SizeF.Empty)
            {
                var resolutionSetting = new ResolutionSetting(raster.HorizontalResolution, raster.VerticalResolution);
                size = ResolutionSetting.ConvertSize((SizeF)raster.Size, resolutionSetting,
                    options.ResolutionSettings ?? resolutionSetting);
            }
        }

        var rasterNode = new RasterNode(System.Drawing.PointF.Empty, GdiConversions.FromDrawingSizeF(size));
        var rasterCachedObject = new ImageCapture(new System.Drawing.Size(raster.Width, raster.Height), rasterNode);
        using (rasterCachedObject)
        {
            IPartialArgb32PixelLoader loader = new PartialPixelLoader(rasterCachedObject);
            raster.LoadPartialArgb32Pixels(raster.Bounds, loader);
        }

        var page = new GarmenixPage(size.Width, size.Height);
        page.AddChild(rasterNode);
        return page;
    }

    /// <summary>
    /// Passes loaded pixels to the image capture.
    /// </summary>
    private sealed class PartialPixelLoader : IPartialArgb32PixelLoader
    {
        private readonly ImageCapture capture;

        public PartialPixelLoader(ImageCapture capture)
        {
            this.capture = capture;
        }

        public void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end)
        {
            // end is exclusive, so start (0,10) and end (200,20) give a 200x10 rectangle.
            capture.SetPixels(pixels, new System.Drawing.Rectangle(start.X, start.Y, end.X - start.X, end.Y - start.Y));
        }
    }
}
