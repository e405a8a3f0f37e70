/// <summary>
/// Casts the shape to PacketHeader2, builds two rectangles from its header fields, renders its
/// payload to a bitmap and passes the raster operation, the bitmap, both rectangles and the
/// checksum flag to DrawRaster.
/// </summary>
internal sealed class RegionDrawer2 : BitmapRenderer2
{
    internal override void RenderCore(ShapeRecord5 hatch, RenderBridge info, DeviceContext2 opts)
    {
        // Throws InvalidCastException unless hatch is a PacketHeader2.
        PacketHeader2 imageHatch = (PacketHeader2)(object)hatch;
        IntRectangle bounds = new IntRectangle((int)imageHatch.GetSecondCode(), (int)imageHatch.GetFirstCode(), (int)imageHatch.GetVersionMinor(), (int)imageHatch.GetVersionMajor());
        IntRectangle imageBounds = new IntRectangle((int)imageHatch.GetFourthCode(), (int)imageHatch.GetThirdCode(), (int)imageHatch.GetChecksum(), (int)imageHatch.GetSequence());
        RasterOperation operation = imageHatch.GetHandleData();
        var image = RenderToBitmap(imageHatch.IsChecksumValid(), imageHatch.GetPayload(), opts);
        DrawRaster(operation, image, bounds, imageBounds, imageHatch.IsChecksumValid(), info, opts);
    }
}
