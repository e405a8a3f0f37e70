/*
 * Exports images to PDF through a page renderer that writes to the output stream. BeginExport must
 * run first: it rejects anything other than PdfOptions and sets up the renderer, its clip state,
 * the page exporter and the raster-or-vector decision. After that, ExportPage either draws each
 * raster frame onto the renderer's canvas at a computed page size or hands the page to the base
 * class. EndExport then writes the document info, flushes the renderer, commits the collected page
 * states, disposes the temporary frame images and finally disposes the renderer.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.ImageOptions;

internal sealed class PdfImageExporter : VectorRasterizingExporter
{
    /// <summary>
    /// Set in BeginExport and disposed at the end of EndExport; every page and SaveCore draw
    /// through it, so it is null before BeginExport.
    /// </summary>
    private PageRenderer renderer;
    private SelneNo.ImageOptions.PdfOptions pdfOptions;
    /// <summary>
    /// Collection of the temporary resources
    /// that should be deleted after saving
    /// </summary>
    private readonly List<System.IDisposable> temporaryResources = new System.Collections.Generic.List<System.IDisposable>();
    /// <summary>
    /// Whether frames are written as raster pages
    /// </summary>
    private bool writeRasterPages;
    private PdfPageExporter pageExporter;
    /// <summary>
    /// One entry per raster page, filled by ExportPage; they are committed only after the renderer
    /// has flushed, then cleared.
    /// </summary>
    private readonly System.Collections.Generic.List<PdfPageState> pageStates = new System.Collections.Generic.List<PdfPageState>();

    protected override bool AllowsMultipageExport() => false;

    protected override string GetFormatName() => StringDecoder.DecodeString(312536513);

    protected override RasterMode GetRasterFormat()
    {
        return RasterMode.bgry;
    }

    protected override bool CanExport(
      SelneNo.Image image,
      SelneNo.ImageOptionsBase options)
    {
        return false;
    }

    protected override bool ShouldStopExport() => false;

    protected override void ExportSingleImage(
      SelneNo.Image image,
      System.IO.Stream stream,
      SelneNo.ImageOptionsBase options,
      SelneNo.Rectangle sourceRectangle)
    {
        throw new System.NotSupportedException();
    }

    protected override void BeginExport(
      SelneNo.Image image,
      System.IO.Stream stream,
      SelneNo.ImageOptionsBase options,
      ExporterBase.PageContext context,
      SelneNo.Rectangle sourceRectangle,
      bool isDisposable)
    {
        // This check runs before any field is set, so an export with the wrong option type leaves
        // the exporter untouched.
        if (!(options is SelneNo.ImageOptions.PdfOptions))
            throw new System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312536535), StringDecoder.DecodeString(312536554));
        this.pdfOptions = (SelneNo.ImageOptions.PdfOptions)options;
        PdfDocumentOptions exportOptions = PdfOptionsConverter.ConvertPdfOptions(this.pdfOptions);
        this.renderer = new PageRenderer(stream, exportOptions);
        this.renderer.SetClipState(new RasterImageAdapter2(image.cweu(), image.cwen()));
        // Fixed for the whole export: raster images other than PSD take the direct raster path,
        // while PSD and non-raster images go through the base class.
        this.writeRasterPages = image is SelneNo.RasterImage && image.FileFormat != SelneNo.FileFormat.Psd;
        this.pageExporter = new PdfPageExporter();
    }

    protected override void EndExport(
      bool isOriginal,
      ExporterBase.PageContext context)
    {
        // The document info is set on the canvas before Flush: creation time is the current local
        // time, and author, keywords, subject and title are copied from PdfDocumentInfo.
        this.renderer.GetCanvas().vbq().bdqg(StringDecoder.DecodeString(312536454));
        this.renderer.GetCanvas().vbq().bdqu(System.DateTime.Now);
        this.renderer.GetCanvas().vbq().bdpy(StringDecoder.DecodeString(312536464));
        this.renderer.GetCanvas().vbq().bdqc(this.pdfOptions.PdfDocumentInfo.Author);
        this.renderer.GetCanvas().vbq().bdqi(this.pdfOptions.PdfDocumentInfo.Keywords);
        this.renderer.GetCanvas().vbq().bdqe(this.pdfOptions.PdfDocumentInfo.Subject);
        this.renderer.GetCanvas().vbq().bdqa(this.pdfOptions.PdfDocumentInfo.Title);
        this.renderer.Flush();
        // Pages are committed only after the flush, and the list is cleared so the states are not
        // kept after the export.
        foreach (PdfPageState pageState in this.pageStates)
            pageState.CommitPage();
        this.pageStates.Clear();
        // Null entries are skipped; raster images first get FinalizeSource with a fresh page
        // context, and then each entry is disposed.
        foreach (System.IDisposable disposable in this.temporaryResources)
        {
            if (disposable == null)
                continue;
            SelneNo.RasterImage rasterImage = disposable as SelneNo.RasterImage;
            if (rasterImage != null)
                this.FinalizeSource(new ExporterBase.PageContext(), rasterImage);
            disposable.Dispose();
        }
        this.temporaryResources.Clear();
        // Disposed last, after everything that uses the canvas; another export needs BeginExport
        // again.
        this.renderer.Dispose();
    }

    protected override void ExportPage(
      ExporterBase.PageContext context,
      SelneNo.Image image,
      System.IO.Stream stream,
      SelneNo.ImageOptionsBase options,
      SelneNo.Rectangle sourceRectangle,
      SelneNo.Rectangle targetRectangle)
    {
        if (this.writeRasterPages)
        {
            SelneNo.RasterImage rasterImage;
            // With FullFrame set, an animation frame is swapped for the image GetFullFrame
            // returns.
            if (options.FullFrame && image is SelneNo.IAnimationFrame)
                rasterImage = ((SelneNo.IAnimationFrame)image).GetFullFrame();
            else
                rasterImage = (SelneNo.RasterImage)image;
            SelneNo.SizeF sizeF = PdfImageExporter.CalculatePageSize(this.pdfOptions, rasterImage);
            PdfPageState pageState = new PdfPageState();
            pageState.AttachPage(context.GetPageIndex(), (SelneNo.Image)rasterImage);
            this.pageExporter.WriteRasterToPdf(rasterImage, this.renderer.GetCanvas(), sizeF, (SelneNo.ImageOptions.PdfOptions)this.pdfOptions, false);
            this.pageStates.Add(pageState);
            // Only an image created here, such as a full frame, is queued for disposal, so the
            // caller's own image is never disposed.
            if (rasterImage != image)
                this.temporaryResources.Add((System.IDisposable)rasterImage);
        }
        else
            base.ExportPage(context, image, stream, options, sourceRectangle, targetRectangle);
    }

    /// <summary>
    /// Calculates the size of the image to be rendered.
    /// </summary>
    /// <param name="options">The options.</param>
    /// <param name="rasterImage">The raster image.</param>
    /// <returns></returns>
    private static SelneNo.SizeF CalculatePageSize(SelneNo.ImageOptions.PdfOptions options, SelneNo.RasterImage rasterImage)
    {
        // Turns a pixel size into PDF points (72 per inch). Example: empty PageSize, a 600×300
        // image at 150 dpi, UseOriginalImageResolution on and settings of 72 give width 600*72/150
        // = 288 and height 300*72/150 = 144.
        SelneNo.ResolutionSetting resolutionSettings = options.ResolutionSettings;
        bool useOriginalImageResolution = options.UseOriginalImageResolution;
        double horizontalResolution = resolutionSettings.HorizontalResolution;
        double verticalResolution = resolutionSettings.VerticalResolution;
        if (useOriginalImageResolution)
        {
            // A setting of zero or less, or exactly 72, is replaced by the image's own resolution.
            if (horizontalResolution <= 0.0 || horizontalResolution == 72.0)
                horizontalResolution = rasterImage.HorizontalResolution;
            if (verticalResolution <= 0.0 || verticalResolution == 72.0)
                verticalResolution = rasterImage.VerticalResolution;
        }
        // An empty PageSize falls back to the image's pixel width and height.
        SelneNo.SizeF sizeF = options.PageSize == SelneNo.SizeF.Empty ? new SelneNo.SizeF((float)rasterImage.Width, (float)rasterImage.Height) : options.PageSize;
        // No scaling when the resolution is zero or less or rounds to 72; for example, 71.6 rounds
        // to 72 and keeps the width unchanged.
        float width = horizontalResolution <= 0.0 || (int)(horizontalResolution + 0.5) == 72 ? sizeF.Width : (float)((double)sizeF.Width * 72.0 / horizontalResolution);
        float height = verticalResolution <= 0.0 || (int)(verticalResolution + 0.5) == 72 ? sizeF.Height : (float)((double)sizeF.Height * 72.0 / verticalResolution);
        return new SelneNo.SizeF(width, height);
    }

    /// <summary>
    /// Save image containing vector graphics
    /// </summary>
    protected override void SaveCore(
      ExporterBase.PageContext context,
      PaperSettings paper,
      System.IO.Stream stream,
      SelneNo.ImageOptionsBase options,
      SelneNo.Rectangle sourceRectangle)
    {
        // With no paper there is nothing to render.
        if (paper == null)
            return;
        // The source is only the render target for this call and is not kept afterwards.
        RasterImageSource source = new RasterImageSource();
        this.renderer.RenderTo((SceneNode)paper, (ImageSource)source);
    }
}
