/*
 * Renders a raster transfer record by building destination and source rectangles from its
 * coordinates, choosing a source bitmap, and passing both with the raster operation to the base
 * class's transfer drawing.
 */
using Aspose.Drawing;

internal sealed class ImageShapeRenderer : RasterRendererBase
{
    public ImageShapeRenderer()
    {
    }

    internal override void RenderShape(StateBase state, Graphics graphics, DeviceContext context)
    {
        var record = (RasterTransferRecord)state;
        Bitmap bitmap;
        Rectangle destination = new Rectangle((int)record.GetDestX(), (int)record.GetDestY(), (int)record.GetDestWidth(), (int)record.GetDestHeight());
        Rectangle source = new Rectangle((int)record.GetSourceX(), (int)record.GetSourceY(), (int)record.GetSourceWidth(), (int)record.GetSourceHeight());
        RasterOperationCode operation = record.GetRasterOperation();
        ExtPenObject brushObject = record.GetBrushObject();
        // With a brush object the bitmap is created from it using the context's stock object;
        // otherwise a new bitmap is copied from the context's pattern bitmap.
        if (record.UsesBrushObject())
        {
            bitmap = brushObject.CreateBitmap(context.StockObject);
        }
        else
        {
            bitmap = new Bitmap(context.PatternBitmap);
        }
        this.DrawTransfer(operation, bitmap, destination, source, record.UsesBrushObject(), graphics, context);
    }
}
