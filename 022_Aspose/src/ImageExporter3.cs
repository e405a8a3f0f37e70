/// <summary>
/// Exports one page of an image. ExportPage fills in default rasterization options for vector
/// sources and renders the image to a page between NotifyBegin and NotifyEnd. It then shrinks the
/// export bounds so they do not pass the image's right or bottom edge, and hands the result to the
/// subclass's RenderPage. NotifyBegin and NotifyEnd tell a multi-frame or cached container which
/// page is in use.
/// </summary>
internal abstract class ImageExporter3 : ImageExporterBase {
    
    protected ImageExporter3() {
    }

    protected abstract void RenderPage(ImageExporterBase.ExportState state, Aspose.Rendering.GarmenixPage page, System.IO.Stream stream, Aspose.PSD.ImageOptionsBase options, Aspose.PSD.Rectangle bounds);
    
    protected virtual RenderMode GetRenderMode() {
        return RenderMode.Color;
    }

    protected override void ExportPage(ImageExporterBase.ExportState state, Aspose.PSD.Image image, System.IO.Stream stream, Aspose.PSD.ImageOptionsBase options, Aspose.PSD.Rectangle exportBounds, Aspose.PSD.Rectangle renderBounds) {
        // The defaults are written into the caller's options object, so they stay set for later
        // pages that reuse it.
        if (options.VectorRasterizationOptions == null && this.GetSourceImage() is Aspose.PSD.VectorImage) {
            options.VectorRasterizationOptions = (Aspose.PSD.ImageOptions.VectorRasterizationOptions)this.GetSourceImage().GetDefaultOptions(new object[] {
                Aspose.PSD.Color.White,
                image.Width,
                image.Height
            });
        }
        this.NotifyBegin(state, image);
        Aspose.Rendering.GarmenixPage page = image.RenderPage(options, this.GetRenderMode(), renderBounds);
        this.NotifyEnd(state, image);
        Aspose.PSD.Rectangle imageBounds = image.Bounds;
        // A negative overflow means the export area extends past the image. With image right 100
        // and export right 120 the overflow is -20, which cuts the width by 20; positive values
        // leave the bounds unchanged.
        int widthOverflow = imageBounds.Right - exportBounds.Right;
        int heightOverflow = image.Bounds.Bottom - exportBounds.Bottom;
        if (widthOverflow < 0) {
            exportBounds.Width += widthOverflow;
        }
        if (heightOverflow < 0) {
            exportBounds.Height += heightOverflow;
        }
        this.RenderPage(state, page, stream, options, exportBounds);
    }
    
    protected void NotifyBegin(ImageExporterBase.ExportState state, Aspose.PSD.Image image) {
        // A MultiFrameImage container takes precedence, and containers of any other type receive
        // no call.
        if (image.Container is MultiFrameImage) {
            MultiFrameImage multiFrameImage = (MultiFrameImage)image.Container;
            multiFrameImage.NotifyFrameChanged(state.GetPageIndex(), image);
            return;
        }
        if (image.Container is CachedRasterImage2) {
            CachedRasterImage2 cachedImage = (CachedRasterImage2)image.Container;
            cachedImage.InvokeWrapped(state.GetPageIndex(), image);
        }
    }
    
    protected void NotifyEnd(ImageExporterBase.ExportState state, Aspose.PSD.Image image) {
        if (image.Container is MultiFrameImage) {
            MultiFrameImage multiFrameImage = (MultiFrameImage)image.Container;
            multiFrameImage.DisposeFrame(state.GetPageIndex(), image);
            return;
        }
        if (image.Container is CachedRasterImage2) {
            CachedRasterImage2 cachedImage = (CachedRasterImage2)image.Container;
            cachedImage.DisposeWrapped(state.GetPageIndex(), image);
        }
    }
}
