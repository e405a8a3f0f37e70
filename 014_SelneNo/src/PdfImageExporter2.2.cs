/// <summary>
/// Writes an image into a single PDF document. BeginDocument requires PdfOptions and opens a
/// PdfWriter on the output stream. It also decides whether frames take the raster path, which is
/// used for raster images other than PSD. On that path, SaveFrame sizes each page from the
/// resolution settings, renders it, and keeps the page scope and any separately obtained frame
/// until the end. Other images go to the base SaveFrame, and rendered pages go to bqcv. EndDocument
/// writes document info, calls bqcy, ends pages, disposes held frames and finally the writer, so it
/// must follow every SaveFrame.
/// </summary>
internal sealed class PdfImageExporter2 : ImageExporterBase
{
    // Fields
    private readonly System.Collections.Generic.List<System.IDisposable> pendingDisposables = new System.Collections.Generic.List<System.IDisposable>();
    /// <summary>
    /// Scopes begun for each raster page; they are ended only in EndDocument, after the writer's
    /// bqcy call.
    /// </summary>
    private readonly System.Collections.Generic.List<PageExportScope> pageScopes = new System.Collections.Generic.List<PageExportScope>();
    private PdfWriter pdfWriter;
    private SelneNo.ImageOptions.PdfOptions pdfOptions;
    private bool isRasterExport;
    private RasterPdfPageWriter pageWriter;

    // Constructors
    public PdfImageExporter2() { }

    // Properties
    [System.Runtime.CompilerServices.SpecialName]
    protected override bool SupportsMultipleImages()
    {
        return false;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override string DefaultExtension()
    {
        return StringTable.GetString(1522905359);
    }

    protected override ExportMode GetExportMode()
    {
        return ExportMode.Document;
    }

    protected override bool CanSaveDirectly(SelneNo.Image image, SelneNo.ImageOptionsBase options)
    {
        return false;
    }

    protected override bool RequiresIntermediateCopy()
    {
        return false;
    }

    protected override void SaveRegion(SelneNo.Image image, System.IO.Stream stream, SelneNo.ImageOptionsBase options, SelneNo.Rectangle bounds)
    {
        // Partial-region saving is not supported; output goes through the SaveFrame overloads
        // only.
        throw new System.NotSupportedException();
    }

    protected override void BeginDocument(SelneNo.Image image, System.IO.Stream stream, SelneNo.ImageOptionsBase options, RenderHost.ExportContext context, SelneNo.Rectangle bounds, bool flag)
    {
        // Any other options type is rejected before any field is set.
        if (!(options is SelneNo.ImageOptions.PdfOptions)) throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522905585), StringTable.GetString(1522905594));
        pdfOptions = (SelneNo.ImageOptions.PdfOptions)options;
        ImageExportSettings settings = PdfOptionsConverter.GetCoreOptions(pdfOptions);
        pdfWriter = new PdfWriter(stream, settings);
        pdfWriter.bqcx(new RasterImageWrapper(image.doce(), image.dobu()));
        // PSD images go through the base SaveFrame path even though they are raster images.
        isRasterExport = image is SelneNo.RasterImage && image.FileFormat != SelneNo.FileFormat.Psd;
        pageWriter = new RasterPdfPageWriter();
    }

    protected override void EndDocument(bool flag, RenderHost.ExportContext context)
    {
        // Document info is filled from two string-table entries, the current local time, and the
        // author, keywords, subject and title from the options.
        pdfWriter.bqde().cosr().axwh(StringTable.GetString(1522905542));
        pdfWriter.bqde().cosr().axwv(System.DateTime.Now);
        pdfWriter.bqde().cosr().axvz(StringTable.GetString(1522905532));
        pdfWriter.bqde().cosr().axwd(pdfOptions.PdfDocumentInfo.Author);
        pdfWriter.bqde().cosr().axwj(pdfOptions.PdfDocumentInfo.Keywords);
        pdfWriter.bqde().cosr().axwf(pdfOptions.PdfDocumentInfo.Subject);
        pdfWriter.bqde().cosr().axwb(pdfOptions.PdfDocumentInfo.Title);
        pdfWriter.bqcy();
        // Pages are ended in the order they were saved, after bqcy has run.
        foreach (PageExportScope scope in pageScopes)
        {
            scope.EndPage();
        }

        pageScopes.Clear();
        foreach (System.IDisposable disposable in pendingDisposables)
        {
            if (disposable != null)
            {
                if (disposable is SelneNo.RasterImage)
                {
                    // Frames that are raster images go through cueb with a fresh context before
                    // being disposed.
                    cueb(new RenderHost.ExportContext(), disposable as SelneNo.RasterImage);
                }

                disposable.Dispose();
            }
        }

        pendingDisposables.Clear();
        pdfWriter.Dispose();
    }

    protected override void SaveFrame(RenderHost.ExportContext context, SelneNo.Image image, System.IO.Stream stream, SelneNo.ImageOptionsBase options, SelneNo.Rectangle bounds, SelneNo.Rectangle frameBounds)
    {
        if (isRasterExport)
        {
            SelneNo.RasterImage raster;
            // With FullFrame set and an animation frame as input, the frame's full image is
            // rendered instead of the frame itself.
            if (options.FullFrame && image is SelneNo.IAnimationFrame)
            {
                raster = ((SelneNo.IAnimationFrame)image).GetFullFrame();
            }
            else
            {
                raster = (SelneNo.RasterImage)image;
            }

            SelneNo.SizeF pageSize = CalculatePageSize(pdfOptions, raster);
            PageExportScope scope = new PageExportScope();
            scope.BeginPage(context.awyl(), raster);
            pageWriter.RenderRasterToPdf(raster, pdfWriter.bqde(), pageSize, pdfOptions, false);
            pageScopes.Add(scope);
            // Only a raster that differs from the input is queued for disposal; the caller's image
            // is never disposed here.
            if (raster != image) pendingDisposables.Add(raster);
        }
        else
        {
            base.SaveFrame(context, image, stream, options, bounds, frameBounds);
        }
    }

    // Methods
    private static SelneNo.SizeF CalculatePageSize(SelneNo.ImageOptions.PdfOptions options, SelneNo.RasterImage image)
    {
        bool useOriginal = options.UseOriginalImageResolution;
        double horizontal, vertical;
        SelneNo.ResolutionSetting resolution = options.ResolutionSettings;
        horizontal = resolution.HorizontalResolution;
        // With UseOriginalImageResolution set, a setting of 72 or less than or equal to zero is
        // replaced by the image's own resolution; the vertical value below follows the same rule.
        if (useOriginal && (horizontal <= 0.0 || horizontal == 72.0)) horizontal = image.HorizontalResolution;
        vertical = resolution.VerticalResolution;
        if (useOriginal && (vertical <= 0.0 || vertical == 72.0)) vertical = image.VerticalResolution;
        float height;
        // An empty PageSize falls back to the image's pixel size.
        SelneNo.SizeF size = options.PageSize == SelneNo.SizeF.Empty ? new SelneNo.SizeF(image.Width, image.Height) : options.PageSize;
        // Non-positive resolutions and those rounding to 72 keep the size as it is. Otherwise the
        // size is scaled by 72 over the resolution: a width of 1000 at 300 becomes 1000*72/300 =
        // 240.
        float width = horizontal <= 0.0 || (int)(horizontal + 0.5) == 72.0 ? size.Width : (float)(size.Width * 72.0 / horizontal);
        height = vertical <= 0.0 || (int)(vertical + 0.5) == 72.0 ? size.Height : (float)(size.Height * 72.0 / vertical);
        return new SelneNo.SizeF(width, height);
    }

    protected override void SaveFrame(RenderHost.ExportContext context, Aspose.Rendering.GarmenixPage page, System.IO.Stream stream, SelneNo.ImageOptionsBase options, SelneNo.Rectangle bounds)
    {
        // A null page is skipped silently.
        if (page != null)
        {
            RasterImageWrapper3 wrapper = new RasterImageWrapper3();
            pdfWriter.bqcv(page, wrapper);
        }
    }
}
