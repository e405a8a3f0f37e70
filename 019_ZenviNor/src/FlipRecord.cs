/// <summary>
/// Draws a stretched bitmap record and mirrors the image when the destination and source extents
/// have opposite signs. Widths and heights are compared separately: differing width signs flip
/// horizontally, differing height signs flip vertically, and both together become one 180-degree
/// rotation. When the record yields no image, no flip is applied. Both rectangles are normalized
/// and passed, with the raster operation, to ajqu.
/// </summary>
internal sealed class FlipRecord : ShapeOperation {
    private readonly RecordHandlerBase3 handler;

    public FlipRecord() {
        handler = new RecordHandlerBase3(this);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ElementVisitor5 GetTarget() {
        return handler;
    }

    protected override void ApplyShape(ExtendedRecord5 record, DeviceContext context) {
        RasterImage3 image = record.ajxc()?.axue(context.GetPalette());
        int destWidth = record.ajwi();
        int destHeight = record.ajwk();
        int sourceWidth = record.ajwy();
        int sourceHeight = record.ajxa();
        bool flipX = false;
        bool flipY = false;
        if (image != null) {
            // For example, a destination width of -40 against a source width of 40 gives signs -1
            // and 1, so flipX is set. A zero width has sign 0, which differs from either sign.
            if (System.Math.Sign(destWidth) != System.Math.Sign(sourceWidth)) {
                flipX = true;
            }

            if (System.Math.Sign(destHeight) != System.Math.Sign(sourceHeight)) {
                flipY = true;
            }

            if (flipX) {
                if (flipY) {
                    image.AddObserver(CompressionKind3.Rotate180FlipNone);
                } else {
                    image.AddObserver(CompressionKind3.RotateNoneFlipX);
                }
            } else if (flipY) {
                image.AddObserver(CompressionKind3.RotateNoneFlipY);
            }
        }

        IntRectangle destRect = NormalizeRect(record.ajwe(), record.ajwg(), destWidth, destHeight);
        IntRectangle sourceRect = NormalizeRect(record.ajwa(), record.ajwc(), sourceWidth, sourceHeight);
        RasterOperation operation = record.ajww();
        ajqu(operation, image, destRect, sourceRect, Color2.fghd, new AffineMatrix8(), context);
    }
}
