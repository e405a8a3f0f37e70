internal sealed class PixelDrawCommand : RasterOperationRenderer
{
    /// <summary>
    /// Copies a rectangle of pixels from the record's image onto the target at a given point, in
    /// pixel units.
    /// </summary>
    internal override void RenderCore(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
    {
        PacketHeader header = (PacketHeader)record;
        ImageBlock image = header.GetExtra();
        // The source rectangle is built from words 4, 3, 6 and 5 in that order, not in stored
        // order.
        IntRectangle source = new IntRectangle((int)header.GetWord4(), (int)header.GetWord3(), (int)header.GetWord6(), (int)header.GetWord5());
        // The image is loaded against the bitmap currently selected in the context.
        Canvas2 bitmap = (Canvas2)image.LoadImage(context.GetSelectedBitmap());
        // The destination is word 8 for x and word 7 for y.
        int x = (int)header.GetWord8();
        int y = (int)header.GetWord7();
        bridge.Blit(bitmap, x, y, source, UnitKind.Pixel);
    }
}
