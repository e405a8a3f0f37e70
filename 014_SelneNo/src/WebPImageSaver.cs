/*
 * Exports raster images to WebP through the ImageExporterBase hooks. BeginExport stores the
 * WebPOptions and, when an export area is set, the canvas bounds. RenderRaster hands each frame to
 * a function obtained through Resources. EndExport copies the canvas size into the writer's image
 * info, writes the container, restores the stream position and then finishes the writer.
 */
using SelneNo;
using SelneNo.ImageOptions;
using System.IO;

/// <summary>
/// Web P image raster stream datawriter.
/// </summary>
internal sealed class WebPImageSaver : ImageExporterBase
{
    private WebPWriter writer;
    private WebPOptions webPOptions;
    private Rectangle canvasBounds;
    
    override /* virtual */ protected string GetFormatName()
    {
        return StringDecoder.DecodeString(312536790);
    }
    
    override /* virtual */ protected bool CanExport(Image image, ImageOptionsBase options)
    {
        return false;
    }
    
    override /* virtual */ protected bool ShouldStopExport()
    {
        return false;
    }
    
    override /* virtual */ protected void ExportSingleImage(Image image, Stream stream, ImageOptionsBase options, Rectangle bounds)
    {
        throw new System.NotSupportedException();
    }
    
    override /* virtual */ protected void BeginExport(Image image, Stream stream, ImageOptionsBase options, ExporterBase.PageContext context, Rectangle bounds, bool isFirst)
    {
        // The cast throws InvalidCastException when options is not a WebPOptions.
        webPOptions = (WebPOptions)options;
        // When the export area is empty, canvasBounds keeps its earlier or default value.
        if (GetExportArea().IsEmpty == false)
            canvasBounds = bounds;
    }
    
    override /* virtual */ protected void EndExport(bool completed, ExporterBase.PageContext context)
    {
        // EndExport needs a writer; without one it throws ArgumentException.
        if (writer == null)
            throw new System.ArgumentException(StringDecoder.DecodeString(312536813));
        WebpImageInfo imageInfo = writer.GetImageData();
        imageInfo.SetCanvasWidth(canvasBounds.Width);
        imageInfo.SetCanvasHeight(canvasBounds.Height);
        // The position is saved before WriteContainer and put back afterwards, so Finish continues
        // from where rendering left the stream.
        long position = writer.GetStream().Position;
        writer.WriteContainer();
        writer.GetStream().Position = position;
        writer.Finish();
    }
    
    override /* virtual */ protected void RenderRaster(ExporterBase.PageContext context, SelneNo.RasterImage image, Stream stream, ImageOptionsBase options, Rectangle bounds)
    {
        object[] arguments = new object[] { this, context, image, stream, options, bounds };
        Resources.GetInvoker().InvokeAction(Resources.OpenResource(), "=Z&#n1,CUb", arguments);
    }
    
    private WebpImageInfo CreateFrameInfo(Rectangle bounds, ExporterBase.PageContext context)
    {
        WebpImageInfo imageInfo = new WebpImageInfo();
        // The frame is marked animated only once more than one frame has been exported; the
        // options then write their settings into the same info object.
        imageInfo.SetAnimated(context.GetExportedCount() > 1);
        imageInfo.SetCanvasWidth(bounds.Width);
        imageInfo.SetCanvasHeight(bounds.Height);
        webPOptions.WriteSettings(imageInfo);
        return imageInfo;
    }
}
