/// <summary>
/// Holds the source and destination rectangles, unit, optional attributes and image for one draw
/// call. RenderCore converts the image to a System.Drawing image for each call, disposes it
/// afterwards, and draws it through the supplied Graphics. The presence of attributes decides which
/// DrawImage overload is used and how the rectangles are converted.
/// </summary>
internal class ImageDrawOperation : RenderSettingsBase {
    private Aspose.PSD.RectangleF destRect;
    private Aspose.PSD.RectangleF sourceRect;
    private Aspose.PSD.Image image;
    private Aspose.PSD.GraphicsUnit unit;
    private Aspose.PSD.ImageAttributes attributes;
    public ImageDrawOperation() {
    }
    public Aspose.PSD.ImageAttributes GetAttributes() {
        return attributes;
    }
    public void SetAttributes(Aspose.PSD.ImageAttributes value) {
        attributes = value;
    }
    public Aspose.PSD.GraphicsUnit GetUnit() {
        return unit;
    }
    public void SetUnit(Aspose.PSD.GraphicsUnit value) {
        unit = value;
    }
    public Aspose.PSD.RectangleF GetDestRect() {
        return destRect;
    }
    public void SetDestRect(Aspose.PSD.RectangleF value) {
        destRect = value;
    }
    public Aspose.PSD.RectangleF GetSourceRect() {
        return sourceRect;
    }
    public void SetSourceRect(Aspose.PSD.RectangleF value) {
        sourceRect = value;
    }
    public Aspose.PSD.Image GetImage() {
        return image;
    }
    public void SetImage(Aspose.PSD.Image value) {
        image = value;
    }
    protected override void RenderCore(Aspose.PSD.RasterImage target, System.Drawing.Bitmap bitmap, System.Drawing.Graphics graphics) {
        using (System.Drawing.Image gdiImage = Aspose.PSD.Extensions.ImageExtensions.ToGdiImage(image)) {
            // Without attributes, the rectangles go through the rectangle conversion extension
            // unchanged.
            if (attributes == null) {
                graphics.DrawImage(gdiImage, Aspose.PSD.Extensions.RectangleExtensions.ToGdiRectangle(destRect), Aspose.PSD.Extensions.RectangleExtensions.ToGdiRectangle(sourceRect), (System.Drawing.GraphicsUnit)unit);
            } else {
                // With attributes, every coordinate is rounded by adding 0.5 and truncating, so
                // 10.6 becomes 11 and 10.4 becomes 10.
                int left = (int)(sourceRect.Left + 0.5);
                int top = (int)(sourceRect.Top + 0.5);
                int width = (int)(sourceRect.Width + 0.5);
                int height = (int)(sourceRect.Height + 0.5);
                graphics.DrawImage(gdiImage, new System.Drawing.Rectangle((int)(destRect.Left + 0.5), (int)(destRect.Top + 0.5), (int)(destRect.Width + 0.5), (int)(destRect.Height + 0.5)), left, top, width, height, (System.Drawing.GraphicsUnit)unit, Aspose.PSD.Extensions.ImageAttributesExtensions.ToGdiImageAttributes(attributes));
            }
        }
    }
}
