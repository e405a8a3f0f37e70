/// <summary>
/// Copies a rectangle of row-major pixels into the buffer. It writes into the in-memory pixel list
/// when there is one, and otherwise into the backing stream as 4-byte values.
/// </summary>
internal sealed class RasterWriter : CachedRasterBuffer {
    public override void FillRegion(ZenviNor.Rectangle rectangle, int[] pixels, ZenviNor.Point origin, ZenviNor.Point viewport) {
        int rectWidth = GetSize().Width;
        int x, y;

        int rectangleWidth = rectangle.Width, rectangleHeight = rectangle.Height, rectTop = rectangle.Top, rectLeft = rectangle.Left;
        System.Collections.Generic.IList<int> tempList = GetPixels();
        if (tempList != null) {
            for (x = 0; x < rectangleWidth; x++) {
                int vX = (x + rectLeft) * rectWidth;
                for (y = 0; y < rectangleHeight; y++) {
                    // The target index is (x + left) * width + (width - (y + top) - 1), using the
                    // buffer width for both terms; with width 4 and the rectangle at the origin,
                    // pixel (0,0) lands at 3 and pixel (1,0) at 7.
                    int vY = rectWidth - (y + rectTop) - 1;
                    tempList[vY + vX] = pixels[x + (y * rectangleWidth)];
                }
            }

            return;
        }

        int ind = 0;
        for (y = 0; y < rectangleHeight; y++) {
            int vY = rectWidth - (y + rectTop) - 1;
            for (x = 0; x < rectangleWidth; x++) {
                int vX = (x + rectLeft) * rectWidth;
                // Same index scaled to bytes; ind walks the source pixels in the row-major order
                // this loop nest visits.
                int vOffset = (vY + vX) * sizeof(int);
                GetStream().Seek(vOffset, ZenviNor.SeekOrigin.Begin);
                GetStream().Write(System.BitConverter.GetBytes(pixels[ind++]), 0, sizeof(int));
            }
        }
    }
}
