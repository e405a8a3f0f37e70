/// <summary>
/// Draws an image element using a raster operation code. It builds source and destination
/// rectangles from the element, picks or builds a source bitmap, and hands everything to the base d
/// method.
/// </summary>
internal sealed class RopBitmapRenderer : RasterRendererBase
{
    public RopBitmapRenderer() { }

    internal override void RenderRaster(StateBase state, Aspose.Drawing.Graphics graphics, DeviceContext context)
    {
        ImageElement image = (ImageElement)state;
        RasterOperationCode rop = ((ElementBase2)image).d();
        // Source and destination share the size image.c() by image.v(); only their origins differ.
        Aspose.Drawing.Rectangle sourceRect = new Aspose.Drawing.Rectangle((int)((ElementBase2)image).v(), (int)image.ktd(), (int)image.c(), (int)image.v());
        Aspose.Drawing.Rectangle destRect = new Aspose.Drawing.Rectangle((int)image.t(), (int)((ElementBase2)image).c(), (int)image.c(), (int)image.v());
        Aspose.Drawing.Bitmap bitmap = null;
        // A bitmap carried by the element takes priority and is produced by myu().jkg with the
        // context's stock object.
        if (image.myv())
        {
            bitmap = image.myu().jkg(context.StockObject());
        }
        else if (rop != RasterOperationCode.BLACKNESS && rop != RasterOperationCode.D && rop != RasterOperationCode.PATCOPY && rop != RasterOperationCode.WHITENESS)
        {
            // For codes other than the four listed, the source area of the pattern bitmap is
            // copied into a new bitmap of that size. For the four listed codes the bitmap stays
            // null.
            bitmap = new Aspose.Drawing.Bitmap((int)image.c(), (int)image.v());
            Aspose.Drawing.Graphics bitmapGraphics = Aspose.Drawing.Graphics.FromImage(bitmap);
            try
            {
                Aspose.Drawing.Rectangle bounds = new Aspose.Drawing.Rectangle(0, 0, (int)image.c(), (int)image.v());
                bitmapGraphics.DrawImage(context.PatternBitmap(), bounds, sourceRect, Aspose.Drawing.GraphicsUnit.Pixel);
                // The source rectangle now indexes the copy, which starts at 0,0.
                sourceRect = bounds;
            }
            finally
            {
                if (bitmapGraphics != null)
                {
                    ((System.IDisposable)bitmapGraphics).Dispose();
                }
            }
        }

        this.d(rop, bitmap, sourceRect, destRect, image.myv(), graphics, context);
    }
}
