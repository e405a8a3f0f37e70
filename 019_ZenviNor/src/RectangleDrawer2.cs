/// <summary>
/// Builds destination and source rectangles from the record's fields; each rectangle takes its two
/// codes in reverse order, then its Y and X values. It loads the record's image against the
/// selected bitmap and passes both rectangles, with the raster operation, to DrawRaster.
/// </summary>
internal sealed class RectangleDrawer2 : BitmapRenderer2
{
    internal override void RenderCore(ShapeRecord5 a, RenderBridge b, DeviceContext2 c)
    {
        ArrowSettings record = (ArrowSettings)a;
        IntRectangle destination = new IntRectangle(record.GetSecondCode(), record.GetFirstCode(), (int)record.GetStartY(), (int)record.GetStartX());
        IntRectangle source = new IntRectangle(record.GetFourthCode(), record.GetThirdCode(), (int)record.GetEndY(), (int)record.GetEndX());
        RasterOperation operation = record.GetHandleData();
        RasterImage3 image = record.GetOutline().LoadImage(c.GetSelectedBitmap());
        DrawRaster(operation, image, destination, source, true, b, c);
    }
}
