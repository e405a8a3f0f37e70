/// <summary>
/// Draws a bitmap-transfer record by gathering a source image, a source rectangle, a destination
/// rectangle and a raster operation, then calling DrawRaster. When the header is valid, the image
/// is the owner's lookup of the context's selected bitmap and is left undisposed here. Otherwise,
/// unless the operation is one of the four listed, the source area is first copied from the context
/// into a new image, and that image is disposed after drawing.
/// </summary>
internal sealed class BitmapRecord : BitmapRenderer2 {
    internal override void RenderCore(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context) {
        TextHeader header = (TextHeader)record;
        IntRectangle sourceRect = new IntRectangle(
            (int)header
                .GetSecondCode(),
            (int)header
                .GetFirstCode(),
            (int)header
                .GetThirdCode2(),
            (int)header
                .GetSecondCode2());
        RasterOperation operation = header
            .GetHandleData();
        RasterImage3 image = null;
        if (header.IsValid()) {
            image = header
                .GetOwner()
                .axue(context.GetSelectedBitmap());
        } else {
            // BLACKNESS, D, PATCOPY and WHITENESS do not read a source, so no copy is made and
            // image stays null.
            switch (operation) {
                case RasterOperation.BLACKNESS:
                case RasterOperation.D:
                case RasterOperation.PATCOPY:
                case RasterOperation.WHITENESS:
                    break;
                default:
                    image = new RasterImage3(
                        (int)header
                            .GetThirdCode2(),
                        (int)header
                            .GetSecondCode2());
                    RenderBridge imageBridge = RenderBridge.FromHandle(
                        image);
                    try {
                        IntRectangle imageRect = new IntRectangle(
                            0,
                            0,
                            (int)header
                                .GetThirdCode2(),
                            (int)header
                                .GetSecondCode2());
                        imageBridge.Blit(
                            (Canvas2)context.GetPrimaryFont(),
                            imageRect,
                            sourceRect,
                            UnitKind.Pixel);
                        // The copy holds the source pixels at its origin, so the rectangle moves
                        // there. For example, a source at (10,20) sized 30 by 40 becomes
                        // (0,0,30,40).
                        sourceRect = imageRect;
                    } finally {
                        imageBridge?.Dispose();
                    }
                    break;
            }
        }

        // The destination takes its position from the fourth and third codes but reuses the
        // source's last two values.
        IntRectangle destRect = new IntRectangle(
            (int)header
                .GetFourthCode(),
            (int)header
                .GetThirdCode(),
            (int)header
                .GetThirdCode2(),
            (int)header
                .GetSecondCode2());
        try {
            DrawRaster(operation, image, sourceRect, destRect, header
                .IsValid(), bridge, context);
        } finally {
            // Only the temporary copy of the surface is owned here.
            if (!header.IsValid()) {
                image?.Dispose();
            }
        }
    }
}
