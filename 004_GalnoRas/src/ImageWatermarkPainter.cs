/// <summary>
/// Draws an image watermark onto an image content part. ApplyTo casts the general watermark and
/// content part to their concrete types and passes them on to RenderTiled from the base renderer.
/// DrawWatermark does the drawing. It wraps the target image in a Graphics and wraps the
/// watermark's image in a temporary part. It then computes placement from the target part, rotates
/// the graphics around that placement, and draws the watermark scaled by its opacity. Finally it
/// appends a result entry to the watermark's result list. The temporary part and the graphics are
/// disposed afterwards.
/// </summary>
internal sealed class ImageWatermarkPainter : WatermarkRenderer, IWatermarkApplier2<GalnoRas.Watermark.Watermarks.ImageWatermark, ImageContentPart>, IWatermarkApplierBase {
    public void ApplyTo(GalnoRas.Watermark.Watermark watermark, GalnoRas.Watermark.Contents.ContentPart contentPart, SettingsCollection settings) {
        // A watermark that is not an ImageWatermark, or a part that is not an ImageContentPart,
        // makes this cast throw InvalidCastException before any drawing happens.
        __nb20b65e63aa5abcc5397e30f((GalnoRas.Watermark.Watermarks.ImageWatermark)watermark, (ImageContentPart)contentPart, settings);
    }

    public void __nb20b65e63aa5abcc5397e30f(GalnoRas.Watermark.Watermarks.ImageWatermark watermark, ImageContentPart contentPart, SettingsCollection settings) {
        RenderTiled(watermark, contentPart, settings);
    }

    protected override void DrawWatermark(GalnoRas.Watermark.Watermark watermark, ImageContentPart contentPart) {
        GalnoRas.Watermark.Watermarks.ImageWatermark imageWatermark = (GalnoRas.Watermark.Watermarks.ImageWatermark)watermark;
        // Drawing through this Graphics changes the content part's own image in place.
        SelneNo.Graphics graphics = new SelneNo.Graphics(contentPart.GetImage());
        imageWatermark.GetImage().bzhy();
        ImageContentPart watermarkPart = new ImageContentPart(imageWatermark.GetImage().bzhz());
        // The try ensures the temporary watermark image part and the graphics are disposed even if
        // placement or drawing throws.
        try {
            // Placement is computed against the target part. Its position comes from
            // __n42b1d4bd4e95e6e7c63a9d50 and its size from bnyf, and the rotation, the
            // destination rectangle and the recorded result all reuse these values.
            WatermarkBase2 value = imageWatermark.BuildResult(new WatermarkPlacement(contentPart));
            WatermarkRenderer.ApplyRotation(graphics, (float)imageWatermark.RotateAngle, (float)value.__n42b1d4bd4e95e6e7c63a9d50().GetX(), (float)value.__n42b1d4bd4e95e6e7c63a9d50().GetY(), (float)value.bnyf().GetY(), (float)value.bnyf().GetX());
            SelneNo.ColorMatrix colorMatrix = new SelneNo.ColorMatrix();
            // The watermark's Opacity goes into Matrix33. In the usual 5x5 color-matrix layout
            // this entry scales alpha, so an Opacity of 0.5 draws the image at half its alpha.
            colorMatrix.Matrix33 = (float)imageWatermark.Opacity;
            SelneNo.ImageAttributes imageAttributes = new SelneNo.ImageAttributes();
            // The matrix is attached for bitmap adjustment, which is the category DrawImage uses
            // for the watermark image.
            imageAttributes.SetColorMatrix(colorMatrix, SelneNo.ColorMatrixFlag.Default, SelneNo.ColorAdjustType.Bitmap);
            graphics.SmoothingMode = SelneNo.SmoothingMode.HighQuality;
            graphics.DrawImage(watermarkPart.GetImage(), new SelneNo.RectangleF((float)value.__n42b1d4bd4e95e6e7c63a9d50().GetX(), (float)value.__n42b1d4bd4e95e6e7c63a9d50().GetY(), (float)value.bnyf().GetY(), (float)value.bnyf().GetX()), SelneNo.GraphicsUnit.Pixel, imageAttributes);
            // Each draw adds one result entry, with Absolute alignment, the watermark's own X and
            // Y, the placement's size, the page limit of the target part and the default position.
            imageWatermark.GetResults().Add(WatermarkResultFactory.CreateWatermarkResult(imageWatermark, contentPart.GetPageLimit(), WatermarkAlignment.Absolute, imageWatermark.X, imageWatermark.Y, value.bnyf().GetY(), value.bnyf().GetX(), GalnoRas.Watermark.Watermarks.Results.WatermarkPosition.Default));
        } finally {
            ((System.IDisposable)watermarkPart).Dispose();
            ((System.IDisposable)graphics).Dispose();
        }
    }
}
